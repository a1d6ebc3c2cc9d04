// Stand-in for UnityEngine.Mesh, MeshFilter and CombineInstance: the mesh keeps its vertices, uvs and triangles.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        // nothing reads normals, bounds or the buffer hint back: these keep nothing
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }

        public void MarkDynamic()
        {
        }

        // appends the meshes one after the other (one sub-mesh either way)
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null)
                {
                    continue;
                }
                int start = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices)
                {
                    verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                }
                uvs.AddRange(ci.mesh.uv);
                foreach (int t in ci.mesh.triangles)
                {
                    tris.Add(start + t);
                }
            }
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            triangles = tris.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Gives the shared mesh itself, where Unity hands the filter its own copy of the shared
        /// mesh the first time mesh is read.
        /// </summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
