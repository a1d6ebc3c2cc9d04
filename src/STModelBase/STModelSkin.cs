/*
 * A skin component loads a skin asset, finds its SkinnedMeshRenderer and records that renderer
 * with a bone list. In that list each bone is swapped for the skeleton's transform of the same
 * name when one exists. LoadModelPart resets the data, takes a non-empty name as both Name and
 * SkinPath, and calls Load. OnLoadModelAsset, run once the asset arrives, fills the data, hides
 * the skin object and tells the entity the part is loaded.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stars
{
    // 模型蒙皮：加载蒙皮资源，取出其中的蒙皮渲染器和骨骼（换成骨架上的同名骨骼），由 STModel 合并到骨架的渲染器上
    [STDisplayNameAttribute("模型蒙皮")]
    [STModelTypeNameAttribute(STMODEL_TYPE.SKIN)]
    public class STModelSkin : STModelComponent
    {
        public STModelSkin()
            : base(STMODEL_TYPE.SKIN)
        {
            SkinType = string.Empty;
            SkinPath = string.Empty;
        }

        // 蒙皮部位（SkinModelType 的名字）
        public string SkinType
        {
            get;
            set;
        }

        // 当前蒙皮的资源路径
        public string SkinPath
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the base data first and then the two strings. It returns false if the base copy
        /// fails or comp is not a skin, and in that case SkinType and SkinPath are left as they
        /// were.
        /// </summary>
        internal override bool CloneData(STModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            STModelSkin skin = comp as STModelSkin;
            if (null == skin)
            {
                return false;
            }
            SkinType = skin.SkinType;
            SkinPath = skin.SkinPath;
            return true;
        }

        internal override void Destroy(bool delobj = true)
        {
            base.Destroy(delobj);
            // Only SkinPath is cleared; SkinType stays, so the part this component is for survives
            // a destroy.
            SkinPath = string.Empty;
        }

        internal override bool LoadModelPart(Action<STEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            ModelData.Clear();
            // An empty name leaves Name and SkinPath as they were before Load is called.
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
                SkinPath = name;
            }
            return Load();
        }

        protected override bool OnLoadModelAsset(string name, Object obj)
        {
            if (!base.OnLoadModelAsset(name, obj))
            {
                return false;
            }

            // Passing true includes inactive children, so a renderer on a disabled child is still
            // found.
            SkinnedMeshRenderer render = mCompObj.GetComponentInChildren<SkinnedMeshRenderer>(true);
            if (null == render)
            {
                // The state is set to failed before returning, so the part doesn't stay in a
                // loading state.
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                STLog.LogError("skin has no SkinnedMeshRenderer: " + name, LoggerFile.LF_DEFAULT);
                return false;
            }

            // 蒙皮骨骼换成骨架上的同名骨骼
            mModelData.Clear();
            mModelData.SkinRender = render;
            mModelData.ModelSkin = this;
            Transform[] bones = render.bones;
            // Order follows render.bones index for index, because a skinned mesh's weights refer
            // to bones by index. A null entry stays null, and a bone the skeleton lacks keeps the
            // skin's own transform. For example, if the skin lists Bip01 and Hat and the skeleton
            // has only Bip01, the list holds the skeleton's Bip01 and the skin's Hat.
            for (int i = 0; i < bones.Length; ++i)
            {
                Transform bone = null == bones[i] ? null : GetModelTransformByName(bones[i].name);
                mModelData.Bones.Add(null != bone ? bone : bones[i]);
            }

            // 蒙皮对象本身不显示，由骨架的渲染器画
            mCompObj.SetActive(false);
            // Without an entity the data is still filled and true is returned; only the loaded
            // notice is skipped.
            if (Model.Entity != null)
            {
                Model.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty, true);
            }
            return true;
        }
    }
}
