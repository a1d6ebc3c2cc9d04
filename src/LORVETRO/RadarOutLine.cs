/*
 * Mirrors a radar polygon as the same per-pivot triangle fan that RadarMesh builds, using its own
 * Center, pivots and UV markers, driven by mmFactor. RadarMesh calls SetValues for each corner it
 * changes. Every call rebuilds the whole mesh, so setting three corners rebuilds it three times.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class RadarOutLine : MonoBehaviour
    {
        public List<Transform> UvsTrans = new List<Transform>();
        public List<Transform> Pivot = new List<Transform>();
        public Mesh MyMesh;
        public MeshFilter Filter;
        public Transform Center;
        public Transform UVCenter;
        /// <summary>
        /// Fraction toward each pivot. It must hold at least Pivot.Count entries, because WriteMesh
        /// indexes it by pivot.
        /// </summary>
        public float[] mmFactor;
        /// <summary>
        /// Only activates the object; the factors keep their previous values.
        /// </summary>
        public void Init()
        {
            gameObject.SetActive(true);
        }


        public void SetValues(int index, float Value)
        {
            mmFactor[index] = Value;
            WriteMesh();
        }


        public Vector3 Sample(Vector3 start, Vector3 end, float factor)
        {
            return Vector3.Lerp(start, end, factor);
        }


        public void WriteMesh()
        {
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
                // The last pivot wraps to the first.
                int e = i >= Pivot.Count - 1 ? 0 : i + 1;
                Transform pe = Pivot[e];


                Vector3 start = Sample(Center.localPosition, Pivot[i].localPosition, mmFactor[i]);
                Vector3 end = Sample(Center.localPosition, Pivot[e].localPosition, mmFactor[e]);

                Verts.Add(Center.localPosition);
                Verts.Add(start);
                Verts.Add(end);

                UVs.Add(UVCenter.localPosition / 256);
                UVs.Add(UvsTrans[i].localPosition / 256);
                UVs.Add(UvsTrans[e].localPosition / 256);

                // Each triangle owns three fresh vertices, at 3i through 3i+2.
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
