/*
 * Shows a speech bubble over a character. SetInfo picks a child bubble node from the dialog type
 * and the text length, fills that node's Text, and moves or mirrors the bubble so it stays on
 * camera. An IEShow coroutine then sets the animator "status" to 1, holds, sets it to 2, waits
 * half a second and deactivates the object. The string Show holds for a fixed 2 seconds. The
 * murmur Show plays the voice line and holds for the clip length. When the murmur Show takes its
 * notification branch, no bubble is shown at all.
 */
using System.Collections;
using Stars;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO {
    public class BubbleDialog : MonoBehaviour {

        /// <summary>
        /// Local offset under the owner. PartialSetInfo starts from this value on every show, so a
        /// drop made for an earlier show does not carry over.
        /// </summary>
        private Vector3 defaultPos = new Vector3(0, -0.5f, 0);
        /// <summary>
        /// Uniform local scale of the bubble. PartialSetInfo multiplies it by (-1, 1, 1) to mirror
        /// the bubble.
        /// </summary>
        private float defaultScale = 0.01f;

        private Animator animator;
        private Text text;

        private RoleCharacter roleCharacter;
        
        //重置下座标大小
        private void PartialSetInfo() {
            //重置
            Vector3 pos = defaultPos;
            Vector3 theScale = Vector3.one * defaultScale;
            Vector3 textScale = Vector3.one;
            
            //获取人物世界对象的位置
            Vector3 charaPos = transform.position;
            //如果不在屏幕内就设置向左
            if (!GameFacade.GetCameraMgr().IsInView(charaPos + new Vector3(1, 0, 0))) {
                // When a point one unit to the right is off camera, the whole bubble is mirrored
                // through a negative x scale. The text gets its own -1 x scale so the two flips
                // cancel and the letters still read left to right.
                theScale = new Vector3(-1, 1, 1) * defaultScale;
                textScale = new Vector3(-1, 1, 1);
            }

            //如果不在屏幕内就设置向下
            if (!GameFacade.GetCameraMgr().IsInView(charaPos + new Vector3(0, 1, 0))) {
                // This check is independent of the horizontal one, so both can apply at once. With
                // no room above, the bubble drops from -0.5 to -1.5 local y.
                pos = new Vector3(0, -1.5f, 0);
            }

            // All three transforms are written on every call, so a bubble that was flipped or
            // dropped for one show returns to normal once the character is back in view.
            transform.localPosition = pos;
            transform.localScale = theScale;
            text.transform.localScale = textScale;
        }
        
        /// <summary>
        /// The object is activated before StartCoroutine because Unity cannot start a coroutine on
        /// an inactive GameObject. Plain text always holds for 2 seconds.
        /// </summary>
        public void Show(string content, BubbleDialogType dialogType) {
            gameObject.SetActive(true);
            StartCoroutine(IEShow(content, dialogType, 2f));
        }

        /// <summary>
        /// The bubble stays up for about clipTime plus 0.5 seconds. This version waits through
        /// TimerService.WaitTime, while the murmur version uses WaitWithTimeStop.
        /// </summary>
        private IEnumerator IEShow(string content, BubbleDialogType dialogType, float clipTime) {
            SetInfo(content, dialogType);
            //播放动画到idle状态
            animator.SetInteger("status", 1);
            //动画播完时间停顿
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitTime(clipTime);
            //播放动画直到结束状态
            animator.SetInteger("status", 2);
            //再等待一段停顿
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitTime(0.5f);
            //关闭对象
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The node name is the enum name plus a size suffix: 11 or more characters gives "20", 6
        /// to 10 gives "10", 2 to 5 gives "5", and 0 or 1 gives "1". For example, a 7-character
        /// line of type T selects the child "T10". The animator and text fields are replaced on
        /// every call, so the latest show decides which node is driven.
        /// </summary>
        private void SetInfo(string content, BubbleDialogType dialogType) {
            //根据文本长度区分节点名
            string nodeName = dialogType + "";
            int wordLength = content.Length;
            if (wordLength > 10) {
                nodeName += 20;
            }
            else if (wordLength > 5) {
                nodeName += 10;
            }
            else if (wordLength > 1) {
                nodeName += 5;
            }
            else {
                nodeName += 1;
            }
            //获得Animator
            animator = gameObject.FindChildNodeComponent<Animator>(nodeName);
            // The Text is searched under the same named node, so the label and the animator belong
            // to the same bubble variant.
            Transform containerNode = gameObject.FindChildNode(nodeName);
            //获得Text
            text = containerNode.gameObject.FindChildNodeComponent<Text>("text");
            text.text = content;
            // The font comes from the localization service's dialog font and is bolded, so it
            // follows the current language.
            text.font = SingletonMonoBehaviour<LocalizationService>.Instance.GetFont(EFontType.Dialog);
            text.fontStyle = FontStyle.Bold;
            
            //重置座標
            PartialSetInfo();
        }

        /// <summary>
        /// Stores the owner that the murmur Show checks. Call this before that Show, because its
        /// expression branch reads roleCharacter.CharacterId.
        /// </summary>
        public void Init(RoleCharacter roleCharacter) {
            this.roleCharacter = roleCharacter;
            transform.localPosition = defaultPos;
            transform.localScale = Vector3.one * defaultScale;
        }

        public void Show(MurmurInfo murmurInfo, BubbleDialogType dialogType) {
            //播放音频并获得音频剪辑长度
            AudioSource mAudioSource = GameFacade.GetDialogueMgr().PlayDialog(murmurInfo.dubName);
            // This 2-second hold is used when PlayDialog returns no source or the source has no
            // clip. Otherwise the bubble lasts as long as the voice clip.
            float clipTime = 2;
            if (mAudioSource != null && mAudioSource.clip != null) {
                clipTime = mAudioSource.clip.length;
            }

            //托小时合体动作 拟人化表现
            if (murmurInfo.characterExpress != 0 && roleCharacter.CharacterId.IsTimeSoul()) {
                // When the murmur has a nonzero characterExpress and the owner's id passes
                // IsTimeSoul, no bubble is shown. A CV_MURMUR notification carries the murmur and
                // the clip length instead, and the object is never activated.
                Debug.Log("托莉立绘自语");
                Game.Get().SendNotification("CV_MURMUR", new object[] { murmurInfo, clipTime }, null);
                return;
            }
            
            gameObject.SetActive(true);
            StartCoroutine(IEShow(murmurInfo, dialogType, clipTime));
        }

        /// <summary>
        /// This version follows the same sequence as the string version, but both waits go through
        /// WaitWithTimeStop instead of WaitTime.
        /// </summary>
        private IEnumerator IEShow(MurmurInfo murmurInfo, BubbleDialogType dialogType, float clipTime) {
            SetInfo(murmurInfo.content, dialogType);
            //播放动画到idle状态
            animator.SetInteger("status", 1);
            //动画播完时间停顿
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(clipTime);
            //播放动画直到结束状态
            animator.SetInteger("status", 2);
            //再等待一段停顿
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
            //关闭对象
            gameObject.SetActive(false);
        }
    }
}
