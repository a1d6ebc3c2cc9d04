/*
 * Builds a filled radar polygon with one triangle per pivot, each reaching from Center toward two
 * neighbouring pivots by the per-corner fractions in FigureFactor, and assigns it to Filter. Every
 * setter changes the factors, forwards each changed corner to an optional RadarOutLine, and then
 * rebuilds the mesh. UpEeffect animates in two steps: On_UpFactor first stores a per-frame step,
 * and On_SetFactorAdd then applies it once each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace LORVETRO
{
    public class RadarMesh : MonoBehaviour
    {

        /// <summary>
        /// UV markers, paired by index with Pivot; their local positions divided by 256 become the
        /// UVs.
        /// </summary>
        public List<Transform> UvsTrans = new List<Transform>();
        public List<Transform> Pivot = new List<Transform>();
        public RadarOutLine OutLine;
        public Mesh MyMesh;
        public MeshFilter Filter;
        public Transform Center;
        public Transform UVCenter;
        /// <summary>
        /// Fraction of the way from Center to each pivot. WriteMesh indexes it by pivot index, so
        /// Pivot must not have more entries than it holds.
        /// </summary>
        private float[] FigureFactor = new float[arraySize];
        private float[] UpFactor = new float[arraySize];

        /// <summary>
        /// Shared by every instance; it sets the corner count that the loops use.
        /// </summary>
        private static int arraySize = 3;
        /// <summary>
        /// Number of frames UpEeffect spreads a change over.
        /// </summary>
        private static float upInterval = 40f;

        public void Init(float[] Factor)
        {


            if (null != OutLine) OutLine.Init();
            gameObject.SetActive(true);

            // Keeps the caller's array itself rather than a copy, so later additions write into
            // that array.
            FigureFactor = Factor;
            for (int i = 0; i < arraySize; i++)
            {
                if (null != OutLine) OutLine.SetValues(i, FigureFactor[i]);
            }

            WriteMesh();
        }

        public void On_SetFactorSignal(int index, float curFactor)
        {
            if (null != OutLine)
            {
                OutLine.SetValues(index, curFactor);
            }

            // There is no range check, so index must be below the array length.
            FigureFactor[index] = curFactor;


            WriteMesh();
        }

        public void On_SetFactorAll(float[] Factor)
        {
            FigureFactor = Factor;
            for (int i = 0; i < arraySize; i++)
            {
                if (null != OutLine) OutLine.SetValues(i, FigureFactor[i]);
            }

            WriteMesh();
        }

        private void On_SetFactorAdd(float[] Factor)
        {
            for (int i = 0; i < arraySize; i++)
            {
                FigureFactor[i] += Factor[i];
                if (null != OutLine) OutLine.SetValues(i, FigureFactor[i]);
            }

            WriteMesh();
        }



        /// <summary>
        /// Per-frame step is (target − current) / 40. For example, a current value of 0.02 and a
        /// target of 0.62 give a step of 0.015.
        /// </summary>
        private float[] On_UpFactor(float[] Factor)
        {
            for (int i = 0; i < FigureFactor.Length; i++)
            {
                UpFactor[i] = (Factor[i] - FigureFactor[i]) / upInterval;
            }
            return UpFactor;
        }

        /// <summary>
        /// Runs for 40 frames and adds the step each frame, so 0.02 reaches 0.62 after the last
        /// frame, up to float rounding. A second UpEeffect started on the same mesh overwrites the
        /// shared UpFactor for both.
        /// </summary>
        public IEnumerator UpEeffect(float[] Factor)
        {
            float upValue = upInterval;
            On_UpFactor(Factor);
            while (upValue > 0)
            {
                upValue--;
                On_SetFactorAdd(UpFactor);
                yield return null;
            }
        }

        public Vector3 Sample(Vector3 start, Vector3 end, float factor)
        {
            return Vector3.Lerp(start, end, factor);
        }

        public void WriteMesh()
        {
            // The mesh is created once and then reused on every rebuild.
            if (MyMesh == null)
            {
                MyMesh = new Mesh();
                MyMesh.MarkDynamic();
            }


            BetterList<Vector3> Verts = new BetterList<Vector3>();
            BetterList<Vector2> UVs = new BetterList<Vector2>();
            BetterList<int> Indexs = new BetterList<int>();


            for (int i = 0; i < Pivot.Count; i++)
            {
                Transform ps = Pivot[i];
                // The last pivot wraps to the first, which closes the polygon.
                int endIndex = i >= Pivot.Count - 1 ? 0 : i + 1;
                Transform pe = Pivot[endIndex];


                Vector3 start = Sample(Center.localPosition, Pivot[i].localPosition, FigureFactor[i]);
                Vector3 end = Sample(Center.localPosition, Pivot[endIndex].localPosition, FigureFactor[endIndex]);

                // Vertices aren't shared: triangle i uses vertices 3i, 3i+1 and 3i+2, so three
                // pivots give nine vertices and three triangles.
                Verts.Add(Center.localPosition);
                Verts.Add(start);
                Verts.Add(end);


                UVs.Add(UVCenter.localPosition / 256);
                UVs.Add(UvsTrans[i].localPosition / 256);
                UVs.Add(UvsTrans[endIndex].localPosition / 256);


                Indexs.Add(3 * i);
                Indexs.Add(3 * i + 1);
                Indexs.Add(3 * i + 2);
            }

            MyMesh.vertices = Verts.ToArray();
            MyMesh.uv = UVs.ToArray();
            MyMesh.triangles = Indexs.ToArray();

            MyMesh.RecalculateNormals();



            Filter.mesh = MyMesh;

        }
    }
}
