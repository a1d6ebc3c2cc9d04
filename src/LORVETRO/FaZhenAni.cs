/*
 * After Play, animates scale from sizeCurve and spins about Z, tilted 30 degrees on X, while time
 * is not stopped.
 */
using UnityEngine;
namespace LORVETRO
{
    public class FaZhenAni : MonoBehaviour
    {
        [Range(0, 10)] public float size        = 10;
        [Range(0, 10)] public float rotation    = 10;
        [Range(0, 10)] public float lifetime    = 10;
        float rotationz;
        public AnimationCurve sizeCurve;
        public AnimationCurve rotationspeedCurve;
        float time;
        bool play;
        private void Update()
        {
            if (!play||FTConfig.stopTimeFlag)
            {
                return;
            }
            time += Time.deltaTime;
            transform.localScale = sizeCurve.Evaluate(time)*Vector3.one;
            // The speed curve's value is added once per frame, not scaled by deltaTime; Play
            // resets time but not rotationz, so a replay keeps its angle.
            rotationz += (rotationspeedCurve.Evaluate(time));
            transform.localRotation =  Quaternion.Euler(new Vector3(30,0,rotationz));
        }
        public void Play()
        {
            time = 0;
            play = true;
        }
    }

}
