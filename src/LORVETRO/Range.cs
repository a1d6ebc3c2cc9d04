/*
 * Range draws a filled shape from a vertex list as a triangle fan on a lazily created AttackRange
 * object, using an unlit red material. Rectangle builds rectangle corners from a transform's right
 * and up axes. It also tests whether a target lies in such a rectangle ahead of a transform,
 * redrawing the mesh on every test.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class Range : MonoBehaviour
    {
        public GameObject go;
        public MeshFilter mf;
        public MeshRenderer mr;
        public Shader shader;

        //绘画Mesh
        public GameObject CreateMesh(List<Vector3> vertices)
        {
            int[] triangles;
            Mesh mesh = new Mesh();
            // The fan has one triangle per vertex after the second, all sharing vertex 0: 4
            // vertices give (0,1,2) and (0,2,3). At least 2 vertices are needed, or the array size
            // goes negative.
            int count = (vertices.Count - 2);
            triangles = new int[3 * count];
            for (int i = 0; i < count; ++i)
            {
                triangles[i * 3] = 0;
                triangles[i * 3 + 1] = i + 1;
                triangles[i * 3 + 2] = i + 2;
            }
            // The object and its components are created once and reused, so later calls only
            // replace the mesh.
            if (go == null)
            {
                go = new GameObject("AttackRange");
                go.transform.position = new Vector3(0, 0.1f, 0.5f);
                mf = go.AddComponent<MeshFilter>();
                mr = go.AddComponent<MeshRenderer>();
                shader = Shader.Find("Unlit/Color");
            }
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles;
            mf.mesh = mesh;
            mr.material.shader = shader;
            mr.material.color = Color.red;

            return go;
        }
    }

    public class Rectangle : Range
    {
        public int a = 10;
        public int b = 3;
        public Transform rarget; //主角
        void Update()
        {
        }

        //画实心矩形
        public void ToDrawRectangleSolid(Transform t, Vector3 bottomMiddle, float length, float width)
        {
            List<Vector3> vertices = new List<Vector3>();
            // width is a half-width on each side of bottomMiddle and length runs along t.up. With
            // right (1,0), up (0,1), width 1 and length 3 from the origin, the corners are (-1,0),
            // (-1,3), (1,3), (1,0).
            vertices.Add(bottomMiddle - t.right * width);
            vertices.Add(bottomMiddle - t.right * width + t.up * length);
            vertices.Add(bottomMiddle + t.right * width + t.up * length);
            vertices.Add(bottomMiddle + t.right * width);
            List<Vector3> tmpVertices = new List<Vector3>();
            foreach (var item in vertices)
            {
                // Every corner is flattened onto the transform's z.
                tmpVertices.Add(new Vector3(item.x, item.y, t.position.z));
            }
            CreateMesh(tmpVertices);
        }

        //判断物体是不是在矩形攻击范围内
        public bool IsInRange(Transform form, Transform Target, float length, float width)
        {
            float dis = Vector3.Distance(form.position, Target.position);
            var targetDir = Target.position - form.position;
            // The offset is projected on form.up for distance ahead and on form.right for sideways
            // distance.
            float sign = Vector3.Dot(targetDir, form.up.normalized);//用来区分是前方还是后方的，点积
            ToDrawRectangleSolid(form, form.localPosition, length, width);
            // Inside means 0 < ahead ≤ length and |sideways| ≤ width: with length 3 and width 1, a
            // target 2 ahead and 0.5 right is inside, and one 4 ahead is not.
            if (sign > 0 && sign <= length)
            {
                float right = Vector2.Dot(targetDir, form.right.normalized);
                if (Mathf.Abs(right) <= width)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
