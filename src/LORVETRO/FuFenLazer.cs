/*
 * Sweeps a laser beam from one point to another. Init applies the particle start sizes and starts
 * SwipLaser, which moves the child "aim". After each move, UpdateShape rotates "shootObj" toward
 * aim and stretches its "shell" and "center" children along z to match. Awake looks up these
 * children, and Adjust, run from Init and OnEnable, reads their particle systems, so the lookup
 * must come first.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    [ExecuteAlways]
    public class FuFenLazer : MonoBehaviour
    {
        [Header("外壳尺寸")]
        public float shellSize = 1;
        [Header("核心尺寸")]
        public float kernelSize = 1;
        public Transform aim;
        public Transform shootObj;
        public Transform shell;
        public Transform center;
        int index;
        Vector3 shellsize = Vector3.one;
        Vector3 centersize = Vector3.one;

        ParticleSystem.MainModule shellModeMain;
        ParticleSystem.MainModule kernelModeMain;
        ParticleSystem.CustomDataModule shellModeCustom;
        ParticleSystem.CustomDataModule kernelModeMainCustom;
        public void Init(Vector3 posStart, Vector3 posEnd, bool autoClose)
        {
            Adjust();
            StartCoroutine(SwipLaser(posStart, posEnd, autoClose));
        }

        IEnumerator SwipLaser(Vector3 posStart, Vector3 posEnd, bool autoClose)
        {
            aim.position = posStart;
            UpdateShape();
            // Holds the beam at its start point for 0.5 s, using the timer service's wait that
            // accounts for time stop, before the sweep begins.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);

            // speedUp grows by one every frame that time is running, so the step 0.5 * deltaTime *
            // speedUp rises linearly. At 60 fps the tenth moving frame advances about 0.083 units.
            int speedUp = 1;
            while (Vector3.Distance(aim.position, posEnd) > 0.05f)
            {
                yield return null;
                // While time is stopped the loop keeps yielding but neither moves aim nor grows
                // speedUp, so the sweep pauses in place.
                if (!FTConfig.stopTimeFlag)
                {
                    aim.position = Vector3.MoveTowards(aim.position, posEnd, 0.5f * Time.deltaTime * speedUp);
                    UpdateShape();
                    speedUp++;
                }
            }
            if (autoClose)
            {
                gameObject.SetActive(false);
            }
        }

        void Awake()
        {
            aim = FTHelper.FindChildNode(gameObject, "aim");
            shootObj = FTHelper.FindChildNode(gameObject, "shootObj");
            shell = FTHelper.FindChildNode(shootObj.gameObject, "shell");
            center = FTHelper.FindChildNode(shootObj.gameObject, "center");
        }

        void UpdateShape()
        {
            // The beam length is a third of aim's local distance from this object's origin, so aim
            // at local (3, 0, 0) gives a z scale of 1.
            float length = aim.localPosition.magnitude * 0.33333f;
            // SignedAngle(dir, right) is the negative of dir's usual angle, and non-positive
            // results are moved into (0, 360]. The net rotation is dir's angle minus 90°, so a
            // target straight up gives 0° and one to the right gives -90°.
            float angle = Vector2.SignedAngle(aim.localPosition - shootObj.localPosition, Vector2.right);
            angle = angle <= 0 ? angle + 360 : angle;
            shootObj.localRotation = Quaternion.Euler(0, 0, -angle - 90);

            shellsize.z = length;
            centersize.z = length;
            shell.localScale = shellsize;
            center.localScale = centersize;
        }

        public void Adjust()
        {
            // MainModule is a handle, so setting startSizeX on the copy changes the shell and
            // center systems directly.
            shellModeMain = shell.GetComponent<ParticleSystem>().main;
            kernelModeMain = center.GetComponent<ParticleSystem>().main;
            shellModeMain.startSizeX = new ParticleSystem.MinMaxCurve(shellSize);
            kernelModeMain.startSizeX = new ParticleSystem.MinMaxCurve(kernelSize);
            shellModeCustom = shell.GetComponent<ParticleSystem>().customData;
        }
        private void OnEnable()
        {
            Adjust();
        }
    }

}
