/*
 * A door or exit character whose model prefab is chosen by doorId, falling back to a generic exit
 * prefab, and parented under modelParent on awake. Two doors get extra handling: one boss door
 * reads its saved status to start closed or in its opened pose, and the other shows its lock child
 * only when not a demo build. OpenMouseDoor opens a closed door once, playing an effect and
 * animation and saving the interacted status so the door stays open on the next load.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class DoorCharacter : Character
    {
        [Header("角色Id")]
        public EDoorId doorId;
        public bool isOpen = true;
        private GameObject modelGo;

        public override int CharacterId => (int)doorId;
        public override string CharacterName => doorId.ToString();

        protected override void SetParam()
        {
            if (doorId == EDoorId.电梯)
            {
                // Only the elevator overrides the default sorting order.
                this.defaultSortingOrder = 40;
            }
        }

        protected override void OnAwake()
        {
            var asset = ResourceMgr.LoadSync($"Prefabs\\MapObject\\{doorId}.prefab");
            if (asset == null)
            {
                asset = ResourceMgr.LoadSync($"Prefabs\\MapObject\\通用出入口.prefab");
            }

            if (asset != null)
            {
                modelGo = asset.Instantiate();
                // Prefab-local position and scale are saved and reapplied after SetParent, so
                // parenting keeps the prefab's own offsets.
                var tempLocalScale = modelGo.transform.localScale;
                var tempPosition = modelGo.transform.localPosition;

                modelGo.transform.SetParent(this.modelParent);
                modelGo.transform.localPosition = tempPosition;
                modelGo.transform.localEulerAngles = Vector3.zero;
                modelGo.transform.localScale = tempLocalScale;
                animator = modelGo.GetComponent<Animator>();

                // Binds scene trigger events for the current map and this door's id.
                modelGo.transform.GetOrAddComponent<SceneTriggerEvent>().LoadEvent(MapMgr.nowMapId, this.CharacterId);
            }
            FTHelper.AddRenderOrder<SpriteRenderer>(transform, roleSortingOrder, null);
            // Falls back to an Animator on this object when no prefab was loaded or it had none.
            if (animator == null) animator = transform.GetComponent<Animator>();

            if (doorId == EDoorId.关卡1_7到boss巨鼠门)
            {
                if (sceneProxy.saveData.GetResourceStatus(MapMgr.nowMapId, this.CharacterId) != EResourceStatus.已交互)
                {
                    // Until the save marks it interacted, the door stays closed, which is the only
                    // state in which OpenMouseDoor acts.
                    isOpen = false;
                }
                else
                {
                    // EMotion 2 is used for a door saved as opened, while OpenMouseDoor sets 1.
                    animator.SetInteger("EMotion", 2);
                }
            }
            else if (doorId == EDoorId.关卡1_9到boss瑟加门)
            {
                FTHelper.FindChildNode(modelGo, "锁").gameObject.SetActive(!FTConfig.IsDemo);
            }
        }

        public override InteractiveEvent CreateInteractiveIcon(GameObject icon, bool addEvent = true)
        {
            Vector3 pos = Vector3.zero;
            var tem = GetComponentInChildren<BoxCollider2D>();
            if (tem != null)
            {
                // The icon sits at the top centre of the first child box collider, offset y plus
                // half its height; with no collider it sits at the model origin.
                pos = new Vector3(tem.offset.x, tem.offset.y + tem.size.y * 0.5f, 0);
            }
            icon.SetActive(true);
            icon.transform.SetParent(modelGo.transform);
            icon.transform.localPosition = pos;
            if (addEvent) return icon.transform.GetOrAddComponent<ObjectEvent>();
            return null;
        }

        public void OpenMouseDoor()
        {
            if (!isOpen)
            {
                isOpen = true;
                var explodeGo = GoCacheService.Instance.ExplodeMouseDoor;//爆炸效果
                explodeGo.SetActive(true);
                explodeGo.transform.position = this.transform.position + new Vector3(0, 0, 0);
                animator.SetInteger("EMotion", 1);

                // Persisting the status makes the next OnAwake take the opened branch.
                sceneProxy.saveData.UpdateResourceStatus(MapMgr.nowMapId, CharacterId, EResourceStatus.已交互, true);
            }
        }
    }
}
