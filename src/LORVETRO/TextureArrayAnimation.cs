/*
 * Flipbook animation that steps a UITexture through textureArr. FixedUpdate first bounds the index
 * for one of three modes: ping-pong, loop, or one-shot, which stops and rewinds. It then
 * accumulates time, waits out delay once, and lets PlayAni show one frame per timeInterval. Play,
 * Pause and PlayBack set isPlay, and disabling the component rewinds it.
 */
using UnityEngine;

namespace LORVETRO{
    public class TextureArrayAnimation : MonoBehaviour{
        /// <summary>
        /// 动画数组
        /// </summary>
        public Texture[] textureArr;
        /// <summary>
        /// 动画频率
        /// </summary>
        public int frameRate = 24;
        // 开始延时
        public float delay = 0;
        /// <summary>
        /// 动画目标
        /// </summary>
        private UITexture texture;
        /// <summary>
        /// 动画计时器
        /// </summary>
        private float timeCount;
        /// <summary>
        /// 动画时间间隔
        /// </summary>
        private float timeInterval;
        /// <summary>
        /// 动画帧索引
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Step direction: true advances index, false moves it back.
        /// </summary>
        private bool GoodOrPoor = true;
        // 是否是乒乓动画  
        public bool pingPang = false;
        public bool isPlay = true;
        public bool Loop = false;

        void Start(){
            texture = gameObject.GetComponent<UITexture>();
        }

        void OnEnable(){
            // The interval is computed on enable, so frameRate changes apply from the next enable;
            // 24 gives about 0.0417 s.
            timeInterval = 1f / frameRate;
        }

        void OnDisable(){
            index = 0;
            isPlay = true;
        }

        private void FixedUpdate(){
            if(texture == null)
                return;
            if(pingPang){
                // Ping-pong flips direction at both ends, so index stays within 0..Length-1 in
                // this mode.
                if (index >= textureArr.Length - 1){
                    GoodOrPoor = false;// 向后
                }
                if (index <= 0){
                    GoodOrPoor = true; // 向前
                }
            }
            else if (Loop)
            {
                if (index >= textureArr.Length){
                    index = 0;
                }
            }
            else{
                // One-shot: after the last frame is shown, index equals Length. The next step then
                // stops and rewinds, while the texture keeps showing the last frame.
                if (index >= textureArr.Length){
                    isPlay = false;
                    index = 0;
                    return;
                }
            }

            // In FixedUpdate this is the fixed step, so frames advance only on whole steps. At a
            // 0.02 s step and 24 fps, each frame waits 3 steps (0.06 s), giving about 16.7 fps.
            timeCount += Time.deltaTime;
            // 有延时
            if (delay > 0 && timeCount >= delay){
                timeCount = 0f;
                delay = 0f;
            }
            else if(delay == 0){
                PlayAni(GoodOrPoor);
            }
        }

        // 设置动画帧  
        private void PlayAni(bool bo){
            if(isPlay && timeCount >= timeInterval)
            {
                texture.mainTexture = textureArr[index];
                if (bo)
                    index = index + 1;
                else 
                    index = index - 1;
                timeCount = 0f;
            }
        }

        // 播放
        public void Play(){
            isPlay = true;
        }
        // 暂停
        public void Pause(){
            isPlay = false;
        }

        // 获取播放的时间
        public float PlayTime(){
            // The length of one pass, ignoring delay and ping-pong; 48 textures at 24 fps give 2
            // s.
            return (float)textureArr.Length*1f / frameRate;
        }
        // 播第一帧
        public void PlayBack(){
            // Rewinds to the first frame without changing the ping-pong direction flag.
            index = 0;
            isPlay = true;
        }
    }
}
