/*
 * Stateless helpers that find the Animation component on a GameObject and play, stop or test a
 * clip. The clip name is taken from the last '&'-separated segment of the path name. A null
 * object, or one without Animation, makes each method do nothing or return false.
 */
using System;
using UnityEngine;

namespace Stars
{
    // 按动画路径名在对象的 Animation 上播放、停止和查询动画；
    // 路径名形如 "Model&Camera&CamAnim01"，最后一段是动画片段名
    public static class STObjectAnimation
    {
        public static void PlayAnimByPathName(string pathname, GameObject obj, bool restart)
        {
            Animation anim = GetAnimation(obj);
            if (null == anim)
            {
                return;
            }
            string clipname = GetClipName(pathname);
            // A clip that is already playing is left alone unless restart is set. With restart it
            // is stopped first, so Play starts it over.
            if (anim.IsPlaying(clipname))
            {
                if (!restart)
                {
                    return;
                }
                anim.Stop(clipname);
            }
            anim.Play(clipname);
        }

        public static void StopAnimByPathName(string pathname, GameObject obj)
        {
            Animation anim = GetAnimation(obj);
            if (null != anim)
            {
                anim.Stop(GetClipName(pathname));
            }
        }

        public static bool IsAnimationPlay(GameObject obj, string pathname)
        {
            Animation anim = GetAnimation(obj);
            // Only this method rejects an empty path up front; play and stop pass it to
            // GetClipName, which returns it unchanged.
            if (null == anim || string.IsNullOrEmpty(pathname))
            {
                return false;
            }
            return anim.IsPlaying(GetClipName(pathname));
        }

        private static Animation GetAnimation(GameObject obj)
        {
            if (null == obj)
            {
                return null;
            }
            return obj.GetComponent<Animation>();
        }

        private static string GetClipName(string pathname)
        {
            // Empty segments are dropped, so "A&&B&" gives "B". A path with no non-empty segment,
            // such as "&&", is returned as it is.
            string[] parts = pathname.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? pathname : parts[parts.Length - 1];
        }
    }
}
