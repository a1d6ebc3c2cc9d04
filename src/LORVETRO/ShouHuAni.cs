/*
 * Holds size, rotation and lifetime settings for a particle effect, and a Play method that
 * restarts its timer.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    public class ShouHuAni : MonoBehaviour
    {
        [Range(0, 10)]
        public float size = 10;
        [Range(0, 10)]
        public float rotation = 10;
        [Range(0, 10)]
        public float lifetime = 10;

        float rotationz = 0;
        ParticleSystem.MainModule main;

        float time = 0;
        bool play;

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Only resets the timer and raises the play flag; no other code shown here reads them.
        /// </summary>
        public void Play()
        {
            time = 0;
            play = true;
        }

    }
}
