/*
 * The skeleton part of a model. It instantiates the skeleton asset, gives it an Animation
 * component and hides it after loading, and holds the mix-bone lists that restrict animation
 * states to the upper or lower body. SetSkinRenderer adds a SkinnedMeshRenderer on demand, and
 * RemoveSkinRenderer tears it down along with its materials. Entry 0 of MixBoneData supplies the
 * up and down lists, so the constructor seeds one entry. The stream record is the base user ID, a
 * mix-entry count, then each entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Stars
{
    // 模型骨骼模型
    [STDisplayNameAttribute("模型骨骼")]
    [STModelTypeNameAttributeAttribute(STMODEL_TYPE.SKELETON)]
    public class STModelSkeleton : STModelComponent
    {
        public STModelSkeleton()
            : base(STMODEL_TYPE.SKELETON)
        {
            mMixData = new List<STModelMixBoneData>();
            mMixBoneName = string.Empty;
            // The default entry lets GetUpMixBoneList, GetDownMixBoneList and GetMixBoneLstByType
            // index [0] before any data is loaded.
            mMixData.Add(new STModelMixBoneData());
        }

        internal override bool CloneData(STModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            // The list is cleared before the type check, so a source that is not a skeleton leaves
            // it empty and returns false. Entries are deep-copied through
            // STModelMixBoneData.Clone.
            MixBoneData.Clear();
            STModelSkeleton skeleton = comp as STModelSkeleton;
            if (null == skeleton)
            {
                return false;
            }

            for (int i = 0; i < skeleton.MixBoneData.Count; ++i)
            {
                STModelMixBoneData mixdata = new STModelMixBoneData();
                if (mixdata.Clone(skeleton.MixBoneData[i]))
                {
                    MixBoneData.Add(mixdata);
                }
            }

            return true;
        }

        internal override List<Renderer> GetActiveRenderer()
        {
            if (null == SkeletonRender)
            {
                return new List<Renderer>();
            }
            return new List<Renderer>() { SkeletonRender };
        }

        // 获得下混列表
        public string[] GetDownMixBoneList()
        {
            return mMixData[0].DownBoneList;
        }

        public string[] GetMixBoneLstByType(UEActionMixType type)
        {
            // Any other mix type gives null, which SetAnimMixTransform treats as nothing to mix.
            if (type == UEActionMixType.UpMix)
            {
                return mMixData[0].UpBoneList;
            }
            else if (type == UEActionMixType.DownMix)
            {
                return mMixData[0].DownBoneList;
            }
            return null;
        }

        public Animation GetSkeletonAnimation()
        {
            // Returns null while there is no instance.
            if (null != CompObject)
                return Animation;
            return null;
        }

        /// <summary>
        /// 获取骨骼节点数组
        /// </summary>
        /// <returns></returns>
        internal Transform[] GetSkeletonTransform()
        {
            if (null == mCompObj)
            {
                return null;
            }

            // Includes inactive objects, which matters because the skeleton is hidden after
            // loading; the root's own transform is included too.
            return mCompObj.GetComponentsInChildren<Transform>(true);
        }

        // 取得上混列表
        public string[] GetUpMixBoneList()
        {
            return mMixData[0].UpBoneList;
        }

        public bool IsObjectExist()
        {
            return null != CompObject;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
                return false;

            // Load base info
            if (!base.Load(fs, version))
                return false;


            // Loaded entries replace the constructor's default entry. A count of zero leaves the
            // list empty, and the [0] lookups then need an entry added first.
            MixBoneData.Clear();
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                STModelMixBoneData mbData = new STModelMixBoneData();
                mbData.Load(fs, version);
                MixBoneData.Add(mbData);
            }

            return true;
        }

        internal override bool LoadModelPart(Action<STEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            // The base resets the state and registers the callback; Load decides the return value.
            return Load();

        }

        protected override bool OnLoadModelAsset(string name, Object obj)
        {
            if (base.OnLoadModelAsset(name, obj))
            {
                if (null == mCompObj)
                {
                    return false;
                }

                // The component is added once per instance and kept in innerAnimation.
                // playAutomatically is off, so no clip starts by itself, and AlwaysAnimate keeps
                // the animation running when the object is off screen.
                if (null == Animation)
                {
                    // 添加Animation
                    Animation anim = mCompObj.AddComponent<Animation>();
                    innerAnimation = anim;
                    anim.playAutomatically = false;
                    anim.cullingType = AnimationCullingType.AlwaysAnimate;
                }
                else
                {
                    Animation.cullingType = AnimationCullingType.AlwaysAnimate;
                }

                // Hidden after loading; SetVisible shows it again.
                mCompObj.SetActive(false);
            }
            // The entity is notified even when the base failed, and the method returns true either
            // way.
            if (Model.Entity != null)
            {
                Model.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty, true);
            }
            return true;
        }

        internal void RemoveSkinRenderer()
        {
            if (null != SkeletonRender)
            {
                // 释放资源
                SkeletonRender.sharedMesh = null;
                SkeletonRender.bones = null;
                int count = SkeletonRender.sharedMaterials.Length;
                for (int i = 0; i < count; ++i)
                {
                    if (null != SkeletonRender.sharedMaterials[i])
                        UnityEngine.Object.Destroy(SkeletonRender.sharedMaterials[i]);
                }
                UnityEngine.Object.Destroy(SkeletonRender);
                SkeletonRender = null;
            }
        }

        public void ResetAnimation()
        {
            if (null != CompObject)
            {
                if (null != Animation)
                {
                    // Toggled off and back on, and only when both the instance and the Animation
                    // exist.
                    Animation.enabled = false;
                    Animation.enabled = true;
                }
            }
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
                return false;

            if (!base.Save(fs))
                return false;

            int count = MixBoneData.Count;
            // The count is written before the entries, in the order Load reads them.
            fs.Writer.Write(count);
            for (int i = 0; i < count; ++i)
            {
                MixBoneData[i].Save(fs);
            }

            return true;
        }

        internal void SetAnimMixTransform(AnimationState state, UEActionMixType type)
        {
            if (null != state)
            {
                string[] bonelst = GetMixBoneLstByType(type);
                if (null != bonelst)
                {
                    for (int i = 0; i < bonelst.Length; ++i)
                    {
                        // Bones are found by name through the owning model, and names that are not
                        // found are skipped. With recursive false only that bone is added, not its
                        // children, so the list must name every bone the state should drive.
                        Transform trans = GetModelTransformByName(bonelst[i]);
                        if (null != trans)
                        {
                            state.AddMixingTransform(trans, false);
                        }
                    }
                }
            }
        }

        internal void SetSkinRenderer()
        {
            if (null == SkeletonRender && null != CompObject)
            {
                // Added only once and only when an instance exists; shadow casting and receiving
                // are turned off.
                SkeletonRender = CompObject.AddComponent<SkinnedMeshRenderer>();
                SkeletonRender.castShadows = false;
                SkeletonRender.receiveShadows = false;
            }
        }
        public override void SetVisible(bool bv)
        {
            if (null != mCompObj)
            {
                mCompObj.SetActive(bv);
            }
        }

        internal Animation Animation
        {
            get
            {
                if (null == innerAnimation && null == CompObject)
                    return null;
                return innerAnimation;
            }
        }

        public List<STModelMixBoneData> MixBoneData
        {
            get { return mMixData; }
            set { mMixData = value; }
        }

        internal SkinnedMeshRenderer SkeletonRender
        {
            get;
            set;
        }

        internal Animation innerAnimation;
        protected string mMixBoneName;
        protected List<STModelMixBoneData> mMixData;
    }
}
