/*
 * Stretches and turns a lightning effect so it reaches from this object to target. Start caches
 * modules of child particle systems once. Each physics step, unless time is stopped, FixedUpdate
 * writes the distance to target into their sizes and shape extents, puts one glow child on the
 * target, and rotates this object about Z toward it. target must be assigned before the first
 * step, as nothing checks it for null.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ElectroLine : MonoBehaviour
    {
        Transform parent;
        public Transform target;
        Transform targetStar;

        /// <summary>
        /// These module structs write through to their ParticleSystem, so assigning the cached
        /// copies changes the live effect.
        /// </summary>
        ParticleSystem.MainModule electro_Line;
        ParticleSystem.ShapeModule electro_Line_shape;
        ParticleSystem.MainModule electro_Side1;
        ParticleSystem.MainModule electro_Side2;
        ParticleSystem.ShapeModule Electro_p2_glow2_01;
        ParticleSystem.ShapeModule Electro_p4_sp_01;
        ParticleSystem.ShapeModule Electro_p5_sp_02;
        ParticleSystem.ShapeModule Electro_p6_sp_02;
        private void Start()
        {
            parent = transform;

            var electro_line_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_Line_01 (1)");
            electro_Line = electro_line_tran.GetComponent<ParticleSystem>().main;
            electro_Line_shape = electro_line_tran.GetComponent<ParticleSystem>().shape;


            var electro_side1_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_Side_lt2_01");
            electro_Side1 = electro_side1_tran.GetComponent<ParticleSystem>().main;
            
            var electro_side2_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_Side_lt3_01");
            electro_Side2 = electro_side2_tran.GetComponent<ParticleSystem>().main;


            var electro_p2_glow2_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_p2_glow_01");
            // This glow child is the one moved onto the target each step.
            targetStar = electro_p2_glow2_tran;

            var electro_p2_glow2_01_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_p2_glow2_01");
            var electro_p4_sp_01_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_p4_sp_01");
            var electro_p5_sp_02_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_p5_sp_02");
            var electro_p6_sp_02_tran = FTHelper.FindChildNode(transform.gameObject, "Electro_p6_sp_02");
            Electro_p2_glow2_01 = electro_p2_glow2_01_tran.GetComponent<ParticleSystem>().shape;
            Electro_p4_sp_01 = electro_p4_sp_01_tran.GetComponent<ParticleSystem>().shape;
            Electro_p5_sp_02 = electro_p5_sp_02_tran.GetComponent<ParticleSystem>().shape;
            Electro_p6_sp_02 = electro_p6_sp_02_tran.GetComponent<ParticleSystem>().shape;
            
        }

        public   void    FixedUpdate()
        {

            if (FTConfig.stopTimeFlag)
            {
                return;
            }
            targetStar.position = target.position;
            var distance = (target.position - parent.position).magnitude;
            electro_Line.startSizeX = distance;
            // A negative X scale centred at -distance/2 spans each shape from the origin along
            // local negative X; distance 4 gives the glow scale x -2 and the three spark shapes
            // -4, all centred at x -2.
            Electro_p2_glow2_01.scale = new Vector3(-distance / 2, 0.2f, 0.2f);
            Electro_p2_glow2_01.position = new Vector3(-distance / 2, 0, 0);
            Electro_p4_sp_01.scale = new Vector3(-distance, 0.2f, 0.2f);
            Electro_p4_sp_01.position = new Vector3(-distance / 2, 0, 0);
            Electro_p5_sp_02.scale = new Vector3(-distance, 0.2f, 0.2f);
            Electro_p5_sp_02.position = new Vector3(-distance / 2, 0, 0);

            Electro_p6_sp_02.scale = new Vector3(-distance, 0.2f, 0.2f);
            Electro_p6_sp_02.position = new Vector3(-distance / 2, 0, 0);
            electro_Side1.startSizeX = distance;
            electro_Side2.startSizeX = distance;

            var   x                  = Vector2.SignedAngle(target.position - parent.position, Vector2.right);
            // For a target to the right the angle is 0, remapped to 360, giving rotation -450
            // (same as -90); for a target above it is -90, remapped to 270, giving -360 (same as
            // 0), so x stays in (0, 360].
            x                     = x <= 0 ? 360 + x : x;
            parent.localRotation = Quaternion.Euler(0, 0, -x - 90);



        }
    }

}
