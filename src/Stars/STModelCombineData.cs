/*
 * Collects the pieces needed to build one skinned mesh (bones, combine instances and materials)
 * and applies them to a SkinnedMeshRenderer. Callers fill the lists, can merge another instance's
 * lists in with CombineData, then call SetSkinRender on the target. If SkinRender is set, its mesh
 * and materials are copied across instead of combining the instances. Clear resets everything
 * except ModelSkin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
    // 模型组装的数据结构
    public class STModelCombineData
    {
        // 骨骼变更结构
        private List<Transform> mBones = new List<Transform>();

        // 组装数据
        private List<CombineInstance> mCombineInstances = new List<CombineInstance>();

        // 模型材质
        private List<Material> mMaterials = new List<Material>();
        /// <summary>
        /// Held for callers only: SetSkinRender neither reads nor writes it, and Clear sets it back
        /// to null.
        /// </summary>
        private Mesh _SharedMesh;

        public List<Transform> Bones
        {
            get { return mBones; }
            set { mBones = value; }
        }

        public List<CombineInstance> CombineInstances
        {
            get { return mCombineInstances; }
            set { mCombineInstances = value; }
        }

        public List<Material> Materials
        {
            get { return mMaterials; }
            set { mMaterials = value; }
        }

        public Mesh SharedMesh
        {
            get { return _SharedMesh; }
            set { _SharedMesh = value; }
        }

        /// <summary>
        /// When non-null, SetSkinRender takes this renderer's mesh and materials and ignores
        /// CombineInstances and Materials.
        /// </summary>
        public SkinnedMeshRenderer SkinRender { get; set; }

        public STModelSkin ModelSkin { get; set; }

        // 清空
        public void Clear()
        {
            SkinRender = null;
            // The lists are emptied in place, so a list obtained earlier through a property getter
            // is emptied as well.
            mCombineInstances.Clear();
            mMaterials.Clear();
            mBones.Clear();
            _SharedMesh = null;
        }

        public void CombineData(STModelCombineData data)
        {
            // Appends rather than replaces, so the order of merges decides the order of bones,
            // materials and combine instances.
            mCombineInstances.AddRange(data.CombineInstances);
            mMaterials.AddRange(data.Materials);
            mBones.AddRange(data.Bones);
        }

        // 是否已经初始化
        public bool IsValid()
        {
            // Only combine instances count; bones or materials on their own do not make the data
            // valid.
            return mCombineInstances.Count > 0;
        }

        /// <summary>
        /// 设置模型蒙皮数据
        /// </summary>
        /// <param name="target">实际模型对应蒙皮渲染器</param>
        public void SetSkinRender(SkinnedMeshRenderer target)
        {
            if (null != SkinRender)
            {
                // The mesh is shared, but the materials below are instantiated per target, so
                // material edits on the target do not reach the source renderer.
                target.sharedMesh = SkinRender.sharedMesh;
                // 设置骨骼数据
                target.bones = Bones.ToArray();

                if (SkinRender.sharedMaterials != null && SkinRender.sharedMaterials.Length > 0)
                {
                    int count = SkinRender.sharedMaterials.Length;

                    // Null slots stay null so that material indexes keep lining up with submesh
                    // indexes.
                    Material[] dstMaterial = new Material[count];
                    // 实例化全部材质
                    for (int i = 0; i < count; i++)
                        if (null != SkinRender.sharedMaterials[i])
                            dstMaterial[i] = Object.Instantiate(SkinRender.sharedMaterials[i]) as Material;
                        else
                            dstMaterial[i] = null;
                    target.sharedMaterials
                        = dstMaterial;
                }
            }
            else
            {
                // This branch builds a new mesh on every call, always named SharedMesh.
                target.sharedMesh = new Mesh();
                target.sharedMesh.name = "SharedMesh";
                // With mergeSubMeshes false each instance stays its own submesh, so three
                // instances give submeshes 0 to 2, drawn with Materials[0] to [2]. With
                // useMatrices false each instance's transform is ignored.
                target.sharedMesh.CombineMeshes(CombineInstances.ToArray(), false, false);
                target.bones = Bones.ToArray();

                int count = Materials.Count;
                if (count > 0)
                {
                    Material[] dstMaterial = new Material[count];
                    // 实例化全部材质
                    for (int i = 0; i < count; i++)
                        if (null != Materials[i])
                            dstMaterial[i] = Object.Instantiate(Materials[i]) as Material;
                        else
                            dstMaterial[i] = null;
                    target.sharedMaterials
                        = dstMaterial;
                }

                // Bounds and normals are rebuilt after combining so they match the combined
                // vertices.
                target.sharedMesh.RecalculateBounds();
                target.sharedMesh.RecalculateNormals();
            }
        }
    }

}
