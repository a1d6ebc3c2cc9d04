/*
 * Breaks a unit quad into small pieces that scale and fly apart. Awake builds a one-by-one quad
 * centered on the origin and records the renderer's sorting order. Crack rebuilds that quad, fans
 * it into four triangles around a random point and splits each into four. It then spawns sixteen
 * child objects, each with its own MeshCut, a gravity-free Rigidbody and a coroutine that scales
 * it along the parent's sizeCurve. Explode and Explosion later push the pieces, so Crack must run
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LORVETRO
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    [ExecuteAlways]
    public class MeshCut : MonoBehaviour
    {
        /// <summary>
        /// Added to the sorting order recorded in Awake, both by Show and by Crack for the pieces.
        /// </summary>
        public int sortinglayeradd;
        int selflayer;
        //碎碎碎块离中点的程度(0-1)
        public float nearcenterl = 0.3f;
        //碰撞体
        List<Rigidbody> rs = new List<Rigidbody>();

        //顶点
        public Vector3[] vertices;
        //UV
        public Vector2[] uv;
        //渲染顺序 前面的会把后面的遮挡 3个点表示一个三角形，三角形表示一个面
        public int[] triangles;

        MeshRenderer meshrender;
        Mesh mesh;

        /// <summary>
        /// Center of the four-triangle fan in local space, picked by Cut within ±0.5·nearcenterl on
        /// x and y. Explosion pushes from this point.
        /// </summary>
        Vector3 ran;

        //挂载的爆炸点
        GameObject pos;

        /// <summary>
        /// 变化速度曲线
        /// </summary>
        public AnimationCurve sizeCurve;

        /// <summary>
        /// 爆炸点粒子系统
        /// </summary>
        public Transform star;
        /// <summary>
        /// 粒子系统出炉的范围
        /// </summary>
        public float starRange;
        /// <summary>
        /// 是否已经产生粒子系统
        /// </summary>
        public bool stared;
        /// <summary>
        /// 大小随机
        /// </summary>
        float startran;
        /// <summary>
        /// 爆炸中心偏移值
        /// </summary>
        public Vector3 offset;

        [Range(0, 1)]
        public float smallSpeed = 0.01f;

        public float size = 1f;
        /// <summary>
        /// OneSplitFour draws the split weight on each triangle's first edge from 0.5 ± twiceedge.
        /// The weight on the other two edges comes from twicenearcenter ± twicenearcenterrandom.
        /// </summary>
        [Range(0, 1)]
        public float twicenearcenter;//靠近中心的程度
        [Range(0, 0.3f)]
        public float twicenearcenterrandom; //靠近中心的程度随机值
        [Range(0, 1)]
        public float twiceedge;//靠近外围的程度

        /// <summary>
        /// A mass of 0 keeps gravity off in Explode.
        /// </summary>
        public float mass = 1;//爆炸的重量大小
        public float force = 100;//爆炸的力量大小


        void Awake()
        {
            // For pieces spawned by Crack, this Awake runs inside AddComponent. Each piece
            // therefore first builds the default quad, which InitData and UpdateMesh then replace.
            meshrender = transform.GetComponent<MeshRenderer>();
            Generate();
            selflayer = meshrender.sortingOrder;
        }


        void Generate2()
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;


        }

        public void Show()
        {
            meshrender.enabled = true;
            meshrender.sortingOrder = selflayer + sortinglayeradd;
        }
        //开始 
        void Generate()
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;


            // Corners run bottom-left, top-left, top-right, bottom-right at ±0.5 and match the UV
            // corners below, so UV = position + 0.5. Cut and OneSplitFour use the same rule for
            // new points.
            vertices = new Vector3[]
            {
            new Vector3(-0.5f,-0.5f,0),
            new Vector3(-0.5f,0.5f,0),
            new Vector3(0.5f,0.5f,0),
            new Vector3(0.5f,-0.5f,0),
            };

            triangles = new int[]
            {
            0,1,2,
            2,3,0
            };

            uv = new Vector2[]
            {
            new Vector2(0,0),
            new Vector2(0,1),
            new Vector2(1,1),
            new Vector2(1,0),
            };
            UpdateMesh();
        }

        void UpdateMesh()
        {
            if(vertices == null )
            {
                return;
            }
            // Clear comes first because Unity rejects fewer vertices while old triangles still
            // point at higher indices.
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uv;
            mesh.RecalculateNormals();
        }

        /// <summary>
        /// 爆炸start方法入口
        /// </summary>
        public void Crack(float destroyTime)
        {
            //生成
            Generate();

            // Cut also swaps vertices, uv and triangles for the five-point fan and creates the pos
            // child. OneSplitFour turns the fan's four triangles into sixteen.
            MyMesh[] old = Cut(vertices, uv, triangles);

            MyMesh[] temp = OneSplitFour(old);


            
            int i = 0;
            //生成碎块GameObjects
            foreach (var item in temp)
            {
                GameObject go = new GameObject("碎片" + i.ToString());
                // The filter and renderer are added before MeshCut so the part's Awake finds them.
                go.AddComponent<MeshFilter>();
                MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();

                List<Material> materialList = new List<Material>();
                MeshCut part = go.AddComponent<MeshCut>();
                //数据初始化
                part.InitData(item);


                ((MeshRenderer)GetComponent<MeshRenderer>()).GetMaterials(materialList);
                meshRenderer.sharedMaterials = materialList.ToArray();
                meshRenderer.sortingOrder = selflayer + sortinglayeradd;
                part.UpdateMesh();

                go.transform.SetParent(transform);
                // cen is the piece centroid in this quad's local space, and the piece's vertices
                // are relative to it. Placing each piece there at scale one rebuilds the quad's
                // layout.
                go.transform.localPosition = item.cen;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                var cldier = go.AddComponent<Rigidbody>();
                // Gravity stays off until Explode, which uses the bodies collected in rs.
                go.AddComponent<BoxCollider>().size = 0.1f * Vector3.one;
                cldier.useGravity = false;
                cldier.mass = mass;
                rs.Add(cldier);

                part.smallSpeed = smallSpeed;
                part.size = size;
                part.star = star;
                part.starRange = starRange;

                //开始变大
                part.StartBoom();

                // Pieces and the pos marker are destroyed after destroyTime. This object's own
                // renderer is hidden so only the pieces show.
                Destroy(go.gameObject, destroyTime);
                Destroy(pos.gameObject, destroyTime);
                GetComponent<MeshRenderer>().enabled = false;


                i++;
             

            }

        }

        /// <summary>
        /// 爆炸力
        /// </summary>
        public void Explosion()
        {
            // Walks all children; the pos marker has no Rigidbody and the null check skips it. The
            // push comes from ran with radius 10.
            for (int i = 0; i < transform.childCount; i++)
            {
                //添加向心力
                Rigidbody rb = transform.GetChild(i).GetComponent<Rigidbody>();
                if (rb != null)
                    rb.AddExplosionForce(force, transform.TransformPoint(ran), 10);
            }

        }

        /// <summary>
        /// 切Mesh
        /// </summary>
        /// <param name="v3s">三角形全部的顶点</param>
        /// <param name="uvs">uv对象顺序与顶点对应</param>
        /// <param name="tas">四角形数量*2，顶点索引</param>
        /// <returns></returns>
        private MyMesh[] Cut(Vector3[] v3s, Vector2[] uvs, int[] tas)
        {
            // For example, nearcenterl 0.3 keeps the fan center within 0.15 of the middle on each
            // axis.
            ran = new Vector3(Random.Range(-0.5f, 0.5f) * nearcenterl, Random.Range(-0.5f, 0.5f) * nearcenterl, 0);

            // pos marks the origin Explode pushes from, placed at offset in local space.
            pos = new GameObject("pos");

            pos.transform.SetParent(transform);
            pos.transform.localScale = Vector3.one;
            pos.transform.localRotation = Quaternion.identity;
            pos.transform.localPosition = offset;

            Vector3[] newVertices = new Vector3[v3s.Length + 1];
            v3s.CopyTo(newVertices, 0);
            newVertices[v3s.Length] = ran;
            int[] newTriangles = new int[v3s.Length * 3];

            Vector2[] newUv = new Vector2[uvs.Length + 1];
            uvs.CopyTo(newUv, 0);
            // The new point's UV follows position + 0.5, like the quad corners.
            newUv[uvs.Length] = new Vector2(ran.x + 0.5f, ran.y + 0.5f);

            uvs = newUv;

            // For four corners this yields (0,1,4), (1,2,4), (2,3,4) and (3,0,4). The last edge
            // wraps back to vertex 0, and index 4 is ran.
            int k = 0;
            for (int i = 0; i < v3s.Length; i++)
            {
                newTriangles[k++] = i;
                newTriangles[k++] = i + 1;
                if (i + 1 == v3s.Length) newTriangles[k - 1] = 0;
                newTriangles[k++] = v3s.Length;

            }
            v3s = newVertices;
            vertices = newVertices;

            tas = newTriangles;
            triangles = newTriangles;
            uv = uvs;


            // The size of four fits the four triangles produced from a four-vertex input.
            MyMesh[] tmps = new MyMesh[4];

            int j = 0;
            for (int i = 0; i < tas.Length; i += 3)
            {
                int[] sanjiao = new int[3];
                sanjiao[0] = tas[i];
                sanjiao[1] = tas[i + 1];
                sanjiao[2] = tas[i + 2];

                Vector3[] a3 = new Vector3[3];
                a3[0] = v3s[sanjiao[0]];
                a3[1] = v3s[sanjiao[1]];
                a3[2] = v3s[sanjiao[2]];
                // Vertices stay in quad space here; only OneSplitFour recenters them.
                Vector3 cen = (a3[0] + a3[1] + a3[2]) / 3;

                Vector2[] b2 = new Vector2[3];
                b2[0] = uvs[sanjiao[0]];
                b2[1] = uvs[sanjiao[1]];
                b2[2] = uvs[sanjiao[2]];

                //生成三角形的索引都是从0开始
                sanjiao = new int[3] { 0, 1, 2 };
                tmps[j] = new MyMesh(a3, b2, sanjiao, cen);
                j++;
            }
            return tmps;
        }

        /// <summary>
        /// Takes over the piece's arrays; UpdateMesh must follow for them to show.
        /// </summary>
        public void InitData(MyMesh myMesh)
        {
            vertices = myMesh.v3s;
            uv = myMesh.uvs;
            triangles = myMesh.tas;
        }



        /// <summary>
        /// 爆炸
        /// </summary>
        public void Explode()
        {
            foreach (var item in rs)
            {
                // Gravity turns on only for nonzero mass. Crack must have run, since pos comes
                // from Cut. rs is cleared afterward, so a second call pushes nothing.
                item.useGravity = !(mass == 0);
                item.AddExplosionForce(force, pos.transform.position, 10);
            }
            rs.Clear();
        }

        /// <summary>
        /// 碎片开始变大
        /// </summary>
        public void StartBoom()
        {
            StartCoroutine(Boom());
        }



        /// <summary>
        /// 碎片变大的过程
        /// </summary>
        /// <returns></returns>
        public IEnumerator Boom()
        {
            // The curve is sampled at i / startran. With 0.8 the curve reaches time 2 after 1.6 s,
            // while the loop itself runs until i reaches 2.
            startran = Random.Range(0.8f, 1f);
       
            float i = 0;
            while (i < 2)
            {
                // This local size shadows the field. The parent must carry a MeshCut, since its
                // sizeCurve drives the scale.
                var size = transform.parent.GetComponent<MeshCut>().sizeCurve.Evaluate(i / startran);
                transform.localScale = size * Vector3.one;

                // The first time size drops to starRange, this waits 0–0.3 s, pausing the scaling
                // meanwhile. It then spawns star at the position taken before the wait and removes
                // it after 2 s.
                if (!stared && size <= starRange)//临界点产生一个粒子系统
                {
                    stared = true;
                    var pos = transform.position;
                    yield return new WaitForSeconds(Random.Range(0f, 0.3f));
                    if (star != null)
                        Destroy(Instantiate(star, pos, Quaternion.identity).gameObject, 2f);
                }

                // Stops once the curve gives zero or less.
                if (size <= 0) yield break;
               
               
                yield return null;
                i += Time.deltaTime;
            }
        }



        public MyMesh[] OneSplitFour(MyMesh[] oldmeshs)
        {
            // Four outputs per input triangle, so sixteen for Cut's four.
            MyMesh[] newSplited = new MyMesh[4 * oldmeshs.Length];
            int i = 0;
            foreach (var item in oldmeshs)
            {
                Vector3[] v3s = new Vector3[0];
                Vector2[] uvs = new Vector2[0];
                int[] tas = new int[0];

                int trangstart = 0;
                float twiceedge = Random.Range(0.5f - this.twiceedge, 0.5f + this.twiceedge);
                float twicenearcenter = Random.Range(this.twicenearcenter - this.twicenearcenterrandom, this.twicenearcenter + this.twicenearcenterrandom);
                // For triangle A, B, C: cen1 = A·w + B·(1−w) on AB, while cen2 on BC and cen3 on
                // CA use weight v. For example, w = 0.5 puts cen1 at the midpoint of AB.
                var cen1 = item.v3s[item.tas[trangstart]] * twiceedge + item.v3s[item.tas[trangstart + 1]] * (1 - twiceedge);
                var cen2 = item.v3s[item.tas[trangstart + 1]] * twicenearcenter + item.v3s[item.tas[trangstart + 2]] * (1 - twicenearcenter);
                var cen3 = item.v3s[item.tas[trangstart + 2]] * twicenearcenter + item.v3s[item.tas[trangstart]] * (1 - twicenearcenter);
                v3s = new Vector3[]{
                item.v3s[item.tas[trangstart]],
                cen1,
                item.v3s[item.tas[trangstart+1]],
                cen2,
                item.v3s[item.tas[trangstart+2]],
                cen3,
            };
                uvs = new Vector2[]{
                item.uvs[item.tas[trangstart]],
                new Vector2(cen1.x+0.5f,cen1.y+0.5f),
                item.uvs[item.tas[trangstart+1]],
                new Vector2(cen2.x+0.5f,cen2.y+0.5f),
                item.uvs[item.tas[trangstart+2]],
                new Vector2(cen3.x+0.5f,cen3.y+0.5f),
            };
                // Indexes A, cen1, B, cen2, C, cen3. These form three corner triangles,
                // (cen3,A,cen1), (cen1,B,cen2) and (cen2,C,cen3), plus the inner one
                // (cen1,cen2,cen3).
                tas = new int[] { 5, 0, 1, 1, 2, 3, 3, 4, 5, 1, 3, 5 };
                // The input MyMesh is overwritten with the six-point data.
                item.v3s = v3s;
                item.uvs = uvs;
                item.tas = tas;

                for (int t = 0; t < tas.Length; t += 3)
                {

                    Vector3[] a3 = new Vector3[]{
                    v3s[tas[t]],
                    v3s[tas[t+1]],
                    v3s[tas[t+2]],
                };
                    Vector2[] b2 = new Vector2[]{
                    uvs[tas[t]],
                    uvs[tas[t+1]],
                    uvs[tas[t+2]],
                };

                    int[] sani = new int[] { 0, 1, 2 };

                    // Each sub-triangle is shifted so its centroid is the origin. The centroid
                    // becomes cen, which Crack uses as the piece's local position.
                    Vector3 cencunter = (a3[0] + a3[1] + a3[2]) / 3;
                    a3[0] -= cencunter;
                    a3[1] -= cencunter;
                    a3[2] -= cencunter;
                    newSplited[i++] = new MyMesh(a3, b2, sani, cencunter);
                }
            }
            return newSplited;
        }


        void SaveAsset()
        {
        }




        /// <summary>
        /// One triangle: its vertices, UVs, indices 0..2 and a center point.
        /// </summary>
        public class MyMesh
        {
            public Vector3[] v3s;
            public Vector2[] uvs;
            public int[] tas;
            public Vector3 cen;
            public MyMesh(Vector3[] _v3s, Vector2[] _uvs, int[] _tas, Vector3 _cen)
            {
                v3s = _v3s;
                uvs = _uvs;
                tas = _tas;
                cen = _cen;
            }
        }
    }

}
