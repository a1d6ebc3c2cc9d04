// Stand-in for UnityEngine.SceneManagement and AsyncOperation: scenes are the root factories the host registered.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        // Called when the load is done: after the new scene's Awake/OnEnable, before its Start.
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_Progress = 1f;
            m_Done = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Loads = new List<KeyValuePair<string, AsyncOperation>>();

        // "Scenes/MainScene.unity", "Scenes/MainScene" and "MainScene" are the same scene.
        static string Key(string sceneName)
        {
            return Path.GetFileNameWithoutExtension(sceneName.Replace('\\', '/'));
        }

        internal static void Register(string sceneName, Action createRoots)
        {
            s_Scenes[Key(sceneName)] = createRoots;
        }

        // Loaded at the end of this frame (or the start of the next one).
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_Loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void ProcessLoads()
        {
            while (s_Loads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = s_Loads[0];
                s_Loads.RemoveAt(0);
                Load(load.Key);
                load.Value.Complete();
            }
        }

        // Every object not kept by DontDestroyOnLoad goes, then the scene's roots are made.
        static void Load(string sceneName)
        {
            Engine.DestroySceneObjects();
            Action create;
            if (!s_Scenes.TryGetValue(Key(sceneName), out create))
            {
                Debug.LogWarning("Scene '" + sceneName + "' has no registered roots: it is empty.");
                return;
            }
            try
            {
                create();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

    }
}
