/*
 * Keeps one model's list of components (skeleton, skins, attachments, animation and dyncov), reads
 * and writes them as a binary stream, and drives their staged asynchronous loading. Load and
 * LoadComp read a version and scale, then each component group in a fixed order, and Save writes
 * the same layout back. SetSkeleton starts the skeleton load. OnSkeletonLoaded then builds the
 * bone lookup tables and starts every other component with OnCompLoaded as its callback.
 * OnCompLoaded checks skins, then attachments, then animation and dyncov, and once all are loaded
 * it binds the entity's GameObject and reports through SendLoadCallBack. mListObjectComponent is
 * the shared state, and mSkeleton, ModelAnimation and ModelDynCov are cached references to entries
 * in it.
 */
using Stars;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Stars
{
	public class STModel : STEntityComponent
	{
		/// <summary>
		/// Changed by SetIsHideWeapon only when an attach with child hang point "CC_Weapon" exists,
		/// read by SetVisibleWithEntity, and cleared by OnCompLoaded once all attachments are
		/// loaded.
		/// </summary>
		private bool isHideWeapon;
		protected UEModelAABBInfo mAABBInfo;
		public UELogicActionBarMan mActionBarMan;
		protected UEActionMan mCurActionMan;
		protected STTransformMove mNameMove;
		protected STModelSkeleton mSkeleton;
		protected int mVersion;
		/// <summary>
		/// Bone name to transform, filled by SetupTransforms; when two bones share a name, the
		/// first one seen is kept.
		/// </summary>
		private Dictionary<string, UnityEngine.Transform> mDictSkeletonTransforms = new Dictionary<string, UnityEngine.Transform>();
		/// <summary>
		/// Bones whose name contains "BJ_", searched by GetNearestBJHangPoint.
		/// </summary>
		private List<UnityEngine.Transform> mListBJHangPointTransforms = new List<UnityEngine.Transform>();
		/// <summary>
		/// Every component in insertion order; all typed lookups scan this list linearly, so the
		/// first match wins.
		/// </summary>
		private List<STModelComponent> mListObjectComponent = new List<STModelComponent>();
		/// <summary>
		/// Iterated by SetDefaultAttacher and RemoveDefaultAttacher, and released and emptied in
		/// Reset.
		/// </summary>
		private List<STModelAttach> mLstAttachData = new List<STModelAttach>();
		/// <summary>
		/// Overwritten by Load and CloneData; 1 means unscaled.
		/// </summary>
		protected float mScale = 1f;

		/// <summary>
		/// The action manager and AABB info are created here because Reset, Load and CloneData use
		/// them without null checks.
		/// </summary>
		public STModel()
		{
			mCurActionMan = new UEActionMan(this);
			mAABBInfo = new UEModelAABBInfo(this);
			LoadingState = MODEL_LOAD_STATE.INIT;
			isHideWeapon = false;
		}

		/// <summary>
		/// Requires a loaded skeleton, a non-null entity and non-empty hanger, hh and cc. An
		/// existing attach with the same hanger name is reused, and the call returns false only
		/// when it already holds the same hh, cc and entity; otherwise the fields are overwritten
		/// and the attach is re-attached.
		/// </summary>
		public bool AddEntityAttacher(string hanger, Entity entity, string hh, string cc)
		{
			if (Skeleton == null || !Skeleton.IsLoaded())
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			if (entity == null)
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", attcher entity is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			if (string.IsNullOrEmpty(hanger) || string.IsNullOrEmpty(hh) || string.IsNullOrEmpty(cc))
			{
				STLog.LogMsg("Add attach error of attachname: " + hanger + " hhbind: " + hh + " ccbind: " + cc, LoggerFile.LF_DEFAULT);
				return false;
			}
			STModelAttach attach = GetUEModelAttachByHangerName(hanger);
			if (attach == null)
			{
				attach = AddUEModelComponent<STModelAttach>();
				attach.HangerName = hanger;
			}
			else if (attach.IsTheSameEntityAttach(hh, cc, entity))
			{
				return false;
			}
			attach.ParentHangPoint = hh;
			attach.ChildHangPoint = cc;
			attach.ChildEntity = entity;
			attach.AttachToSkeleton(true);
			return true;
		}

		/// <summary>
		/// Unlike AddEntityAttacher, an existing hanger name is refused rather than reused, and the
		/// child is a file loaded asynchronously instead of an entity.
		/// </summary>
		public bool AddObjectAttacher(string hanger, string file, string hh, string cc)
		{
			if (Skeleton == null || !Skeleton.IsLoaded())
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			if (file == null)
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", attcher entity is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			if (GetUEModelAttachByHangerName(hanger) != null)
			{
				STLog.LogMsg("Add attacher error, hanger name: " + hanger + " conflict!", LoggerFile.LF_DEFAULT);
				return false;
			}
			STModelAttach attach = AddUEModelComponent<STModelAttach>();
			attach.HangerName = hanger;
			attach.ChildEntity = null;
			// Only empty strings fail this test; a null hh or cc passes it.
			if (string.Empty == hh || string.Empty == cc)
			{
				STLog.LogMsg("Add attach error of attachname: " + hanger + " hhbind: " + hh + " ccbind: " + cc, LoggerFile.LF_DEFAULT);
				return false;
			}
			if (attach.IsTheSameHanger(hanger, hh, cc, file, attach.FollowType))
			{
				return false;
			}
			attach.ParentHangPoint = hh;
			attach.ChildHangPoint = cc;
			attach.Name = file;
			// Completion arrives through OnCompLoaded, which re-checks the readiness of the whole
			// model.
			attach.LoadModelPart(OnCompLoaded, string.Empty);
			return true;
		}

		/// <summary>
		/// The skeleton gets no OnCompLoaded hook because its completion is routed through
		/// OnSkeletonLoaded by SetSkeleton. Caching uses exact type equality, so a subclass of
		/// UEModelAnimation is listed but not cached.
		/// </summary>
		public T AddUEModelComponent<T>() where T : STModelComponent, new()
		{
			T comp = Activator.CreateInstance<T>();
			comp.Owner = this;
			mListObjectComponent.Add(comp);
			if (typeof(T) == typeof(STModelSkeleton))
			{
				mSkeleton = comp as STModelSkeleton;
				return comp;
			}
			comp.AddLoadedAction(OnCompLoaded);
			if (typeof(T) == typeof(UEModelAnimation))
			{
				ModelAnimation = comp as UEModelAnimation;
			}
			return comp;
		}

		/// <summary>
		/// Unlike the generic overload, this registers no loaded action, so the component does not
		/// trigger OnCompLoaded; it also caches STModelDynCov.
		/// </summary>
		public void AddUEModelComponent(STModelComponent comp)
		{
			comp.Owner = this;
			ListComponent.Add(comp);
			Type compType = comp.GetType();
			if (compType == typeof(STModelSkeleton))
			{
				mSkeleton = comp as STModelSkeleton;
			}
			else if (compType == typeof(UEModelAnimation))
			{
				ModelAnimation = comp as UEModelAnimation;
			}
			else if (compType == typeof(STModelDynCov))
			{
				ModelDynCov = comp as STModelDynCov;
			}
		}

		public void ApplyAnim()
		{
		}

		public void ApplyAttach()
		{
		}

		public void ApplyModel()
		{
		}

		public void ApplySkin()
		{
		}

		/// <summary>
		/// Null is refused. A component whose CanMulity is false is refused if any listed component
		/// has exactly the same runtime type; subclasses do not count as a match.
		/// </summary>
		public bool CanAddComponent(STModelComponent comp)
		{
			if (comp == null)
			{
				return false;
			}
			if (!comp.CanMulity)
			{
				foreach (STModelComponent existing in mListObjectComponent)
				{
					if (existing.GetType() == comp.GetType())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Rebuilds each source component through CreateComponent by its ModelType and the
		/// component's own CloneData, silently skipping any that fail. The existing list is
		/// appended to, not cleared. The returned value is the action manager's clone result alone.
		/// </summary>
		internal bool CloneData(STModel model)
		{
			if (model == null)
			{
				return false;
			}
			mVersion = model.mVersion;
			mScale = model.mScale;
			foreach (STModelComponent source in model.mListObjectComponent)
			{
				STMODEL_TYPE modelType = source.ModelType;
				STModelComponent comp = STModelComponent.CreateComponent(modelType);
				if (comp == null || !comp.CloneData(source))
				{
					continue;
				}
				comp.Owner = this;
				switch (modelType)
				{
					case STMODEL_TYPE.SKELETON:
						mSkeleton = comp as STModelSkeleton;
						break;
					case STMODEL_TYPE.ANIMATION:
						ModelAnimation = comp as UEModelAnimation;
						break;
					case STMODEL_TYPE.SKIN:
						HasDefaultSkin = true;
						break;
					case STMODEL_TYPE.DYNCOV:
						ModelDynCov = comp as STModelDynCov;
						break;
				}
				mListObjectComponent.Add(comp);
			}
			mAABBInfo.CloneData(model.mAABBInfo);
			return mCurActionMan.CloneData(model.mCurActionMan);
		}

		/// <summary>
		/// Gets the skeleton's skin renderer and destroys its current materials. It takes the
		/// ModelData of the first skin component and clears NeedCombine on every skin, so skins A
		/// and B yield A's data with both flags false. That data then receives the renderer and
		/// forwards its ModelSkin through SendSetSkin.
		/// </summary>
		private void CombineSkins()
		{
			Skeleton.SetSkinRenderer();
			if (Skeleton.SkeletonRender == null)
			{
				STLog.LogError("Combine Skin error of Skeleton.SkeletonRender is Null", LoggerFile.LF_DEFAULT);
				return;
			}
			DestroyRenderMesh();
			STModelCombineData combineData = null;
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.ModelType != STMODEL_TYPE.SKIN)
				{
					continue;
				}
				if (combineData == null)
				{
					combineData = comp.ModelData;
				}
				comp.NeedCombine = false;
			}
			if (combineData != null)
			{
				combineData.SetSkinRender(Skeleton.SkeletonRender);
				combineData.Clear();
				if (combineData.ModelSkin != null)
				{
					SendSetSkin(combineData.ModelSkin);
				}
			}
		}

		/// <summary>
		/// An out-of-range index is ignored. The component is destroyed before it is removed from
		/// the list.
		/// </summary>
		public void DelUEModelComponentByIndex(int index)
		{
			if (index >= 0 && index < mListObjectComponent.Count)
			{
				mListObjectComponent[index].Destroy(true);
				mListObjectComponent.RemoveAt(index);
			}
		}

		/// <summary>
		/// UnityEngine.Object.Destroy is deferred to the end of the frame, so the materials remain
		/// until then.
		/// </summary>
		internal void DestroyRenderMesh()
		{
			if (Skeleton == null || Skeleton.SkeletonRender == null)
			{
				return;
			}
			Material[] materials = Skeleton.SkeletonRender.sharedMaterials;
			if (materials == null)
			{
				return;
			}
			foreach (Material material in materials)
			{
				UnityEngine.Object.Destroy(material);
			}
		}

		/// <summary>
		/// The attach stays in the list with ChildEntity cleared, so its hanger name still resolves
		/// and AddEntityAttacher can reuse it. Returns true even when no attach has that name, and
		/// needs only a non-null skeleton, not a loaded one.
		/// </summary>
		public bool DettachEntityHanger(string hanger)
		{
			if (Skeleton == null)
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			STModelAttach attach = GetUEModelAttachByHangerName(hanger);
			if (attach != null)
			{
				attach.RemoveFromSkeleton();
				attach.ChildEntity = null;
			}
			return true;
		}

		internal void DoChangeHanger()
		{
			if (mCurActionMan != null)
			{
				mCurActionMan.DoChangeHanger();
			}
		}

		/// <summary>
		/// Creates an attach only when the hanger name is new, and only then sets hh and cc. An
		/// existing attach keeps its old hang points even though IsTheSameHanger is checked with
		/// the new ones. The result is whether LoadModelPart started.
		/// </summary>
		public bool EquipAttacher(string hanger, string file, string hh, string cc)
		{
			if (Skeleton == null || !Skeleton.IsLoaded())
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			if (string.IsNullOrEmpty(file))
			{
				STLog.LogMsg("Add attacher error of name: " + hanger + ", attcher file is null!", LoggerFile.LF_DEFAULT);
				return false;
			}
			STModelAttach attach = GetUEModelAttachByHangerName(hanger);
			if (attach == null)
			{
				attach = AddUEModelComponent<STModelAttach>();
				attach.HangerName = hanger;
				attach.ParentHangPoint = hh;
				attach.ChildHangPoint = cc;
				attach.ChildEntity = null;
			}
			if (attach.IsTheSameHanger(hanger, hh, cc, file, attach.FollowType))
			{
				return false;
			}
			attach.Name = file;
			return attach.LoadModelPart(OnCompLoaded, string.Empty);
		}

		/// <summary>
		/// Concatenates the renderers reported by each component, in list order.
		/// </summary>
		internal List<Renderer> GetActiveRenderer()
		{
			List<Renderer> renderers = new List<Renderer>();
			foreach (STModelComponent comp in mListObjectComponent)
			{
				renderers.AddRange(comp.GetActiveRenderer());
			}
			return renderers;
		}

		/// <summary>
		/// Returns null when the entity has no GameObject or the model has no animation component;
		/// otherwise gives AnimDataClipName for each entry in ClipData order.
		/// </summary>
		public List<string> GetAnimationClipList()
		{
			if (Entity == null || Entity.GameObject == null)
			{
				return null;
			}
			UEModelAnimation animation = GetUEModelComponent<UEModelAnimation>();
			if (animation == null)
			{
				return null;
			}
			List<string> names = new List<string>();
			for (int i = 0; i < animation.ClipData.Count; i++)
			{
				names.Add(animation.ClipData[i].AnimDataClipName);
			}
			return names;
		}

		/// <summary>
		/// Same checks as GetAnimationClipList, but collects AnimName instead of AnimDataClipName.
		/// </summary>
		public List<string> GetAnimationClipPathNameList()
		{
			if (Entity == null || Entity.GameObject == null)
			{
				return null;
			}
			UEModelAnimation animation = GetUEModelComponent<UEModelAnimation>();
			if (animation == null)
			{
				return null;
			}
			List<string> names = new List<string>();
			for (int i = 0; i < animation.ClipData.Count; i++)
			{
				names.Add(animation.ClipData[i].AnimName);
			}
			return names;
		}

		public List<STModelAnimationClipData> GetAnimClipDataListByClipName(string clipname)
		{
			UEModelAnimation animation = GetUEModelComponent<UEModelAnimation>();
			if (animation != null)
			{
				for (int i = 0; i < animation.ClipData.Count; i++)
				{
					animation.ClipData[i].AnimDataClipName.Equals(clipname);
				}
			}
			return null;
		}

		public STModelAnimationData GetAnimDataByClipName(string clipname)
		{
			UEModelAnimation animation = GetUEModelComponent<UEModelAnimation>();
			return animation != null ? animation.GetAnimDataByClipName(clipname) : null;
		}

		/// <summary>
		/// Performs the same clip-name lookup as GetAnimDataByClipName.
		/// </summary>
		public STModelAnimationData GetAnimDataByName(string clipname)
		{
			UEModelAnimation animation = GetUEModelComponent<UEModelAnimation>();
			if (animation == null)
			{
				return null;
			}
			return animation.GetAnimDataByClipName(clipname);
		}

		/// <summary>
		/// Gives the child entity for entity attaches and the loaded CompObject otherwise, so
		/// callers must check the returned type.
		/// </summary>
		public object GetAttacher(string hanger)
		{
			STModelAttach attach = GetUEModelAttachByHangerName(hanger);
			if (attach == null)
			{
				return null;
			}
			if (attach.ChildEntity != null)
			{
				return attach.ChildEntity;
			}
			return attach.CompObject;
		}

		/// <summary>
		/// Matches the text anywhere in the bone name, not only at the start: "Bip" matches both
		/// "Bip01" and "L_Bip01". An empty prename matches every bone.
		/// </summary>
		public List<string> GetBoneListByPreName(string prename)
		{
			List<string> bones = new List<string>();
			foreach (KeyValuePair<string, UnityEngine.Transform> pair in mDictSkeletonTransforms)
			{
				if (pair.Key.Contains(prename))
				{
					bones.Add(pair.Key);
				}
			}
			return bones;
		}

		/// <summary>
		/// With exactly one hang point, that point is returned directly; with none, the skeleton
		/// root is returned. Squared distances avoid square roots: points at distance 2 and 3
		/// compare as 4 and 9, so the first wins. Ties keep the earlier point.
		/// </summary>
		internal UnityEngine.Transform GetNearestBJHangPoint(Vector3 curPos)
		{
			if (Skeleton == null || Skeleton.CompObject == null)
			{
				return null;
			}
			UnityEngine.Transform nearest = Skeleton.CompObject.transform;
			if (mListBJHangPointTransforms.Count == 1)
			{
				return mListBJHangPointTransforms[0];
			}
			float minDistance = float.MaxValue;
			foreach (UnityEngine.Transform hangPoint in mListBJHangPointTransforms)
			{
				float distance = (hangPoint.position - curPos).sqrMagnitude;
				if (distance < minDistance)
				{
					minDistance = distance;
					nearest = hangPoint;
				}
			}
			return nearest;
		}

		/// <summary>
		/// Returns null for an unknown bone name.
		/// </summary>
		internal UnityEngine.Transform GetSkeletonTransform(string name)
		{
			UnityEngine.Transform transform = null;
			mDictSkeletonTransforms.TryGetValue(name, out transform);
			return transform;
		}

		/// <summary>
		/// Returns the live dictionary itself, which later SetupTransforms and Reset calls change.
		/// </summary>
		public Dictionary<string, UnityEngine.Transform> GetSkeletonTransforms()
		{
			return mDictSkeletonTransforms;
		}

		public STModelAttach GetUEModelAttachByHangerName(string name)
		{
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.ModelType != STMODEL_TYPE.ATTACH)
				{
					continue;
				}
				STModelAttach attach = comp as STModelAttach;
				if (attach != null && attach.HangerName == name)
				{
					return attach;
				}
			}
			return null;
		}

		/// <summary>
		/// Requires an exact type match, so subclasses are not returned; returns null when nothing
		/// matches.
		/// </summary>
		public T GetUEModelComponent<T>() where T : STModelComponent
		{
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.GetType() == typeof(T))
				{
					return comp as T;
				}
			}
			return default(T);
		}

		/// <summary>
		/// No range check here, so a bad index throws from the list indexer.
		/// </summary>
		public STModelComponent GetUEModelComponentByIndex(int index)
		{
			return ListComponent[index];
		}

		public int GetUEModelComponentCount()
		{
			return mListObjectComponent.Count;
		}

		/// <summary>
		/// Uses an as-cast, so unlike GetUEModelComponent it also collects subclasses of T.
		/// </summary>
		public T[] GetUEModelComponents<T>() where T : STModelComponent
		{
			List<T> result = new List<T>();
			foreach (STModelComponent comp in mListObjectComponent)
			{
				T typed = comp as T;
				if (typed != null)
				{
					result.Add(typed);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Skin types are stored as enum names, so SkinModelType.All is matched against the string
		/// "All".
		/// </summary>
		public STModelSkin GetUESkinModelCompByType(SkinModelType type)
		{
			string skinType = Enum.GetName(typeof(SkinModelType), type);
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.ModelType != STMODEL_TYPE.SKIN)
				{
					continue;
				}
				STModelSkin skin = comp as STModelSkin;
				if (skin != null && skin.SkinType == skinType)
				{
					return skin;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts every component and relies on the skeleton being one of them, so true means at
		/// least one other part must load.
		/// </summary>
		internal bool HasChildExceptSkeleton()
		{
			return mListObjectComponent.Count > 1;
		}

		/// <summary>
		/// An empty group counts as loaded and resets needcombine to false; otherwise the flag is
		/// only ever set to true. The first unloaded component returns false at once, which may
		/// leave the flag set from earlier entries.
		/// </summary>
		protected bool IsAllCompLoaded<T>(ref bool needcombine) where T : STModelComponent
		{
			T[] comps = GetUEModelComponents<T>();
			if (comps == null || comps.Length == 0)
			{
				needcombine = false;
				return true;
			}
			foreach (T comp in comps)
			{
				if (!comp.IsLoaded())
				{
					return false;
				}
				if (comp.NeedCombine)
				{
					needcombine = true;
				}
			}
			return true;
		}

		public override void LateUpdate(uint deltime)
		{
			for (int i = 0; i < mListObjectComponent.Count; i++)
			{
				mListObjectComponent[i].LateUpdate(deltime);
			}
		}

		/// <summary>
		/// The layout is an int32 version, a float scale, then for each group an int32 count
		/// followed by that many records. Groups come in the order skeleton, skin, attach and
		/// animation, then dyncov only when the version is above 14, then AABB only when it is at
		/// least 8. Results are ANDed, so reading continues past a failing part but the method
		/// returns false.
		/// </summary>
		public bool Load(UEBinaryFile fs)
		{
			if (fs == null || fs.Reader == null)
			{
				return false;
			}
			mVersion = fs.Reader.ReadInt32();
			mScale = fs.Reader.ReadSingle();
			mListObjectComponent.Clear();
			uint version = (uint)mVersion;
			bool result = true;
			result &= LoadComp<STModelSkeleton>(fs, version);
			result &= LoadComp<STModelSkin>(fs, version);
			result &= LoadComp<STModelAttach>(fs, version);
			result &= LoadComp<UEModelAnimation>(fs, version);
			if (mVersion > 14)
			{
				result &= LoadComp<STModelDynCov>(fs, version);
			}
			if (mVersion >= 8)
			{
				result &= mAABBInfo.Load(fs);
			}
			return result;
		}

		/// <summary>
		/// Each instance is created by reflection from T's full name, so T needs a public
		/// parameterless constructor. Cached references are updated from T, not from the runtime
		/// type.
		/// </summary>
		private bool LoadComp<T>(UEBinaryFile fs, uint version) where T : STModelComponent
		{
			bool result = true;
			Type compType = typeof(T);
			int count = fs.Reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				T comp = compType.Assembly.CreateInstance(compType.FullName) as T;
				if (comp == null)
				{
					continue;
				}
				comp.Owner = this;
				result &= comp.Load(fs, version);
				mListObjectComponent.Add(comp);
				if (compType == typeof(STModelSkeleton))
				{
					mSkeleton = comp as STModelSkeleton;
				}
				else if (compType == typeof(UEModelAnimation))
				{
					ModelAnimation = comp as UEModelAnimation;
				}
				else if (compType == typeof(STModelSkin))
				{
					HasDefaultSkin = true;
				}
				else if (compType == typeof(STModelDynCov))
				{
					ModelDynCov = comp as STModelDynCov;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns whether the data opened, not whether Load succeeded; the file is closed in both
		/// cases.
		/// </summary>
		protected bool LoadData(byte[] data)
		{
			UEBinaryFile file = new UEBinaryFile(System.Text.Encoding.Unicode);
			bool opened = file.OpenRead(data);
			if (opened)
			{
				Load(file);
			}
			file.Close();
			return opened;
		}

		/// <summary>
		/// Reset runs before parsing, so all previous components and bone tables are discarded.
		/// </summary>
		internal bool LoadDataFromBytes(string name, UnityEngine.Object databytes)
		{
			TextAsset textAsset = databytes as TextAsset;
			if (textAsset == null)
			{
				STLog.LogError("load model data error: obj == null " + name, LoggerFile.LF_DEFAULT);
				return false;
			}
			byte[] bytes = textAsset.bytes;
			if (bytes == null)
			{
				STLog.LogError("load model data error: TextAsset.bytes == null " + name, LoggerFile.LF_DEFAULT);
				return false;
			}
			Reset();
			return LoadData(bytes);
		}

		public void LoadModel(string name)
		{
			LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA;
		}

		/// <summary>
		/// Runs after each component finishes loading and advances only when the earlier stage is
		/// complete: every skin (combining them if any needs it), then every attach, then animation
		/// and dyncov. CombineSkins clears NeedCombine, so it does not run again unless a skin sets
		/// the flag anew. Without a skeleton it reports without setting the success state.
		/// </summary>
		private void OnCompLoaded(STEntityMessageParam param)
		{
			bool needCombine = false;
			if (!IsAllCompLoaded<STModelSkin>(ref needCombine))
			{
				return;
			}
			if (needCombine)
			{
				CombineSkins();
			}
			if (!IsAllCompLoaded<STModelAttach>(ref needCombine))
			{
				return;
			}
			isHideWeapon = false;
			if (IsAllCompLoaded<UEModelAnimation>(ref needCombine) && IsAllCompLoaded<STModelDynCov>(ref needCombine))
			{
				if (Skeleton == null)
				{
					SendLoadCallBack();
					return;
				}
				Entity.GameObject = Skeleton.CompObject;
				Entity.SetGameObjectState();
				LoadingState = MODEL_LOAD_STATE.LOADING_SUCCED;
				SendLoadCallBack();
			}
		}

		/// <summary>
		/// Reset runs before mAABBInfo is cleared because Reset calls Destroy on it.
		/// </summary>
		internal override void OnDestroy()
		{
			base.OnDestroy();
			Reset();
			if (mNameMove != null)
			{
				mNameMove.Reset();
				mNameMove = null;
			}
			mAABBInfo = null;
		}

		private void OnLoadData(string name, object obj)
		{
		}

		/// <summary>
		/// Starts the same non-skeleton loads as OnSkeletonLoaded, without changing the state or
		/// checking results.
		/// </summary>
		private void OnPreCacheSkeletonLoaded()
		{
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.ModelType != STMODEL_TYPE.SKELETON)
				{
					comp.LoadModelPart(OnCompLoaded, comp.GetLoadPathName());
				}
			}
		}

		/// <summary>
		/// A skeleton-only model succeeds immediately. Otherwise every other component is started,
		/// and if any LoadModelPart returns false the state becomes the skin/attach/anim error and
		/// the callback is sent right away.
		/// </summary>
		private void OnSkeletonLoaded(STEntityMessageParam param)
		{
			if (mSkeleton == null || mSkeleton.CompObject == null)
			{
				STLog.LogError("load skeleton object error name: " + (mSkeleton != null ? mSkeleton.Name : "null"), LoggerFile.LF_DEFAULT);
				return;
			}
			SetupTransforms();
			if (!HasChildExceptSkeleton())
			{
				LoadingState = MODEL_LOAD_STATE.LOADING_SUCCED;
				SendLoadCallBack();
				return;
			}
			LoadingState = MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM;
			bool allStarted = true;
			for (int i = 0; i < mListObjectComponent.Count; i++)
			{
				STModelComponent comp = mListObjectComponent[i];
				if (comp.ModelType != STMODEL_TYPE.SKELETON)
				{
					allStarted &= comp.LoadModelPart(OnCompLoaded, comp.GetLoadPathName());
				}
			}
			if (!allStarted)
			{
				LoadingState = MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM_ERROR;
				SendLoadCallBack();
			}
		}

		/// <summary>
		/// An unknown name is ignored; the attach is destroyed before removal.
		/// </summary>
		public void RemoveAttachByHangerName(string name)
		{
			STModelAttach attach = GetUEModelAttachByHangerName(name);
			if (attach != null)
			{
				attach.Destroy(true);
				mListObjectComponent.Remove(attach);
			}
		}

		public void RemoveAttacher(string hanger)
		{
			RemoveAttachByHangerName(hanger);
		}

		/// <summary>
		/// Scans from the end, so only the last component of the given type is removed. It receives
		/// ReleaseData rather than Destroy and is returned to the caller.
		/// </summary>
		public STModelComponent RemoveComps(STMODEL_TYPE type)
		{
			for (int i = mListObjectComponent.Count - 1; i >= 0; i--)
			{
				STModelComponent comp = mListObjectComponent[i];
				if (comp.ModelType == type)
				{
					comp.ReleaseData();
					mListObjectComponent.RemoveAt(i);
					return comp;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes each default attach from the main list by hanger name; mLstAttachData itself
		/// keeps its entries.
		/// </summary>
		public void RemoveDefaultAttacher()
		{
			foreach (STModelAttach attach in mLstAttachData)
			{
				RemoveAttacher(attach.HangerName);
			}
		}

		/// <summary>
		/// Material changes are stopped and the skin renderer is detached before the skin is
		/// destroyed, so nothing still refers to it.
		/// </summary>
		public bool RemoveSkin(SkinModelType type = SkinModelType.All)
		{
			STModelSkin skin = GetUESkinModelCompByType(type);
			if (skin == null)
			{
				return false;
			}
			Entity.StopAllMaterialChanges();
			if (Skeleton != null)
			{
				Skeleton.RemoveSkinRenderer();
			}
			skin.Destroy(true);
			mListObjectComponent.Remove(skin);
			return true;
		}

		/// <summary>
		/// The animation is destroyed with false and removed first, and the remaining components
		/// are then destroyed with true. Cached references and both bone tables are cleared so that
		/// a following Load starts empty.
		/// </summary>
		private void Reset()
		{
			LoadingState = MODEL_LOAD_STATE.INIT;
			mCurActionMan.Destroy();
			mAABBInfo.Destroy();
			UEModelAnimation animation = GetUEModelComponent<UEModelAnimation>();
			if (animation != null)
			{
				animation.Destroy(false);
				mListObjectComponent.Remove(animation);
			}
			foreach (STModelAttach attach in mLstAttachData)
			{
				attach.ReleaseData();
			}
			mLstAttachData.Clear();
			HasDefaultSkin = false;
			SkinPath = null;
			mSkeleton = null;
			ModelAnimation = null;
			ModelDynCov = null;
			foreach (STModelComponent comp in mListObjectComponent)
			{
				comp.Destroy(true);
			}
			mListObjectComponent.Clear();
			mDictSkeletonTransforms.Clear();
			mListBJHangPointTransforms.Clear();
			DestroyRenderMesh();
		}

		/// <summary>
		/// Always writes version 15, as four bytes that Load reads back with ReadInt32, so saved
		/// data always contains the dyncov and AABB sections. The group order matches Load.
		/// </summary>
		public bool Save(UEBinaryFile fs)
		{
			if (fs == null || fs.Writer == null)
			{
				return false;
			}
			fs.Writer.Write(15u);
			fs.Writer.Write(mScale);
			bool result = true;
			result &= SaveComp<STModelSkeleton>(fs);
			result &= SaveComp<STModelSkin>(fs);
			result &= SaveComp<STModelAttach>(fs);
			result &= SaveComp<UEModelAnimation>(fs);
			result &= SaveComp<STModelDynCov>(fs);
			result &= mAABBInfo.Save(fs);
			return result;
		}

		/// <summary>
		/// Writes the count before the records, as LoadComp expects.
		/// </summary>
		private bool SaveComp<T>(UEBinaryFile fs) where T : STModelComponent
		{
			T[] comps = GetUEModelComponents<T>();
			fs.Writer.Write(comps.Length);
			bool result = true;
			foreach (T comp in comps)
			{
				result &= comp.Save(fs);
			}
			return result;
		}

		public bool SaveData(string name)
		{
			return true;
		}

		/// <summary>
		/// Success means the state is none of the three error states, so a model that never reached
		/// LOADING_SUCCED is still reported as loaded.
		/// </summary>
		private void SendLoadCallBack()
		{
			Entity.SetGameObjectState();
			bool succeeded = LoadingState != MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR && LoadingState != MODEL_LOAD_STATE.LOADING_SKELETON_ERROR && LoadingState != MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM_ERROR;
			Entity.SendModelLoaded(STMODEL_TYPE.ENTITY, Entity.FileName, Entity.OnLoadResource, string.Empty, succeeded);
		}

		/// <summary>
		/// Delegates are immutable, so removing OnCompLoaded changes only the local copy passed on,
		/// not skin.OnResLoaded itself.
		/// </summary>
		private void SendSetSkin(STModelSkin skin)
		{
			if (Entity == null)
			{
				return;
			}
			Action<STEntityMessageParam> callback = skin.OnResLoaded;
			callback -= OnCompLoaded;
			Entity.SendModelLoaded(STMODEL_TYPE.SKIN, skin.Name, callback, string.Empty, true);
		}

		/// <summary>
		/// Equips every default attach even after a failure; any false return makes the overall
		/// result false.
		/// </summary>
		public bool SetDefaultAttacher()
		{
			bool result = true;
			foreach (STModelAttach attach in mLstAttachData)
			{
				result &= EquipAttacher(attach.HangerName, attach.GetLoadPathName(), attach.ParentHangPoint, attach.ChildHangPoint);
			}
			return result;
		}

		/// <summary>
		/// Returns false when no SkinPath has been set.
		/// </summary>
		public bool SetDefaultSkin(SkinModelType type = SkinModelType.All)
		{
			if (string.IsNullOrEmpty(SkinPath))
			{
				return false;
			}
			return SetModelSkin(SkinPath, type);
		}

		/// <summary>
		/// The flag changes only if an attach hangs from "CC_Weapon", and each such attach's
		/// visibility is set to the opposite of the flag.
		/// </summary>
		public void SetIsHideWeapon(bool hideWeapon)
		{
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.GetType() == typeof(STModelAttach) && ((STModelAttach)comp).ChildHangPoint == "CC_Weapon")
				{
					isHideWeapon = hideWeapon;
					comp.SetVisible(!isHideWeapon);
				}
			}
		}

		/// <summary>
		/// An empty path removes the skin of that type. Requesting the path already loaded returns
		/// false, and a new skin component is tagged with the enum name of the type.
		/// </summary>
		public bool SetModelSkin(string skinpathname, SkinModelType type = SkinModelType.All)
		{
			if (string.IsNullOrEmpty(skinpathname))
			{
				return RemoveSkin(type);
			}
			if (Skeleton == null || !Skeleton.IsLoaded())
			{
				STLog.LogMsg("Add skin error of name: " + skinpathname + " Skeleton is null !", LoggerFile.LF_DEFAULT);
				return false;
			}
			STModelSkin skin = GetUESkinModelCompByType(type);
			if (skin == null)
			{
				skin = AddUEModelComponent<STModelSkin>();
				skin.SkinType = Enum.GetName(typeof(SkinModelType), type);
			}
			else if (skin.SkinPath == skinpathname)
			{
				return false;
			}
			return skin.LoadModelPart(OnCompLoaded, skinpathname);
		}

		internal void SetRenderLayer(int layer, string excepthang = "")
		{
			foreach (STModelComponent comp in mListObjectComponent)
			{
				comp.SetRenderLayer(layer, excepthang);
			}
		}

		/// <summary>
		/// Removing the handler before adding it keeps exactly one OnSkeletonLoaded subscription
		/// across repeated calls. The error path sends the callback before logging.
		/// </summary>
		protected void SetSkeleton()
		{
			if (mSkeleton == null)
			{
				LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON_ERROR;
				SendLoadCallBack();
				string objectName = Entity.GameObject == null ? string.Empty : Entity.GameObject.name;
				STLog.LogError("SetSkeleton error mSkeleton == null pathname:" + ModelName + " objname: " + objectName, LoggerFile.LF_DEFAULT);
				return;
			}
			mSkeleton.OnResLoaded -= OnSkeletonLoaded;
			mSkeleton.OnResLoaded += OnSkeletonLoaded;
			LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON;
			if (!mSkeleton.Load())
			{
				LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON_ERROR;
				SendLoadCallBack();
			}
		}

		/// <summary>
		/// Null bones are skipped and repeated names or transforms are not added twice, so running
		/// this more than once is harmless.
		/// </summary>
		private void SetupTransforms()
		{
			UnityEngine.Transform[] transforms = Skeleton == null ? null : Skeleton.GetSkeletonTransform();
			if (transforms == null)
			{
				return;
			}
			foreach (UnityEngine.Transform bone in transforms)
			{
				if (bone == null)
				{
					continue;
				}
				if (!mDictSkeletonTransforms.ContainsKey(bone.name))
				{
					mDictSkeletonTransforms.Add(bone.name, bone);
				}
				if (bone.name.Contains("BJ_") && !mListBJHangPointTransforms.Contains(bone))
				{
					mListBJHangPointTransforms.Add(bone);
				}
			}
		}

		/// <summary>
		/// Only attach components are affected. A hidden weapon stays hidden even when bv is true.
		/// </summary>
		internal void SetVisibleWithEntity(bool bv)
		{
			foreach (STModelComponent comp in mListObjectComponent)
			{
				if (comp.GetType() != typeof(STModelAttach))
				{
					continue;
				}
				if (isHideWeapon && ((STModelAttach)comp).ChildHangPoint == "CC_Weapon")
				{
					comp.SetVisible(false);
				}
				else
				{
					comp.SetVisible(bv);
				}
			}
		}

		/// <summary>
		/// The base tick runs first, then each component in list order.
		/// </summary>
		internal override void Tick(uint deltime)
		{
			base.Tick(deltime);
			for (int i = 0; i < mListObjectComponent.Count; i++)
			{
				mListObjectComponent[i].Tick(deltime);
			}
		}

		/// <summary>
		/// The mover is created and started once, on the first call where UpdateHeadName is true,
		/// and then ticked on every such call.
		/// </summary>
		protected void UpdateSpecialHanger()
		{
			if (!Entity.UpdateHeadName)
			{
				return;
			}
			if (mNameMove == null)
			{
				mNameMove = new STTransformMove(this);
				mNameMove.Begin();
			}
			mNameMove.TickMove();
		}

		/// <summary>
		/// Returns false after OnDestroy, which clears mAABBInfo.
		/// </summary>
		internal bool GetModelAABB(ref AABB aabb)
		{
			if (mAABBInfo == null)
			{
				return false;
			}
			return mAABBInfo.GetAABB(ref aabb);
		}

		internal int GetEntityLayer()
		{
			return Entity == null ? 0 : Entity.Layer;
		}

		internal bool GetEntityVisible()
		{
			return Entity != null && Entity.Visible;
		}

		public UEModelAABBInfo AABBInfo
		{
			get => mAABBInfo;
			set => mAABBInfo = value;
		}
		public UEActionMan ActionMan
		{
			get => mCurActionMan;
			set => mCurActionMan = value;
		}
		internal bool HasDefaultSkin
		{
			get;
			set;
		}
		/// <summary>
		/// Replacing the list through this setter replaces the list that every other method reads.
		/// </summary>
		public List<STModelComponent> ListComponent
		{
			get => mListObjectComponent;
			set => mListObjectComponent = value;
		}
		internal MODEL_LOAD_STATE LoadingState
		{
			get;
			set;
		}
		public UEModelAnimation ModelAnimation
		{
			get;
			set;
		}
		public STModelDynCov ModelDynCov
		{
			get;
			set;
		}
		internal string ModelName
		{
			get;
			private set;
		}
		/// <summary>
		/// Null until the skeleton's object exists.
		/// </summary>
		internal UnityEngine.Transform ModelTransform
		{
			get
			{
				if (Skeleton == null || Skeleton.CompObject == null)
				{
					return null;
				}
				return Skeleton.CompObject.transform;
			}
		}
		[STDisplayName("缩放")]
		public float Scale
		{
			get => mScale;
			set => mScale = value;
		}
		internal STModelSkeleton Skeleton
		{
			get => mSkeleton;
		}
		internal string SkinPath
		{
			get;
			set;
		}

	}
} // namespace Stars
