// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP GETs through HttpClient.
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly string m_Url;
        private Task<HttpResponseMessage> m_Task;

        public UnityWebRequest(string url)
        {
            m_Url = url;
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        // the operation is done when the answer (or the failure) has come; a bad url fails the request, as in Unity
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                m_Task = s_Client.GetAsync(m_Url);
            }
            catch (System.Exception e)
            {
                m_Task = Task.FromException<HttpResponseMessage>(e);
            }
            return new UnityWebRequestAsyncOperation(m_Task);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        // done when the request ends, whether it succeeded or not
        internal UnityWebRequestAsyncOperation(Task task)
        {
            // Done is set on a task thread, not between frames as in Unity.
            task.ContinueWith(t => m_Done = true);
        }
    }
}
