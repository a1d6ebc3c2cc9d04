/*
 * Animation-side helper on a prop's loaded model. It can hide the owning character, swap sprite
 * shaders for the current map, and show a pooled ground effect at the model's position.
 * PropCharacter.OnAwake passes itself to Init when the model carries this component.
 */
using UnityEngine;

namespace LORVETRO
{
    public class PropAnima2D : ModelAnima2D
    {
        /// <summary>
        /// 角色消失
        /// </summary>
        public void CharacterDeactive()
        {
            // When the owner is a PropCharacter, deactivating its GameObject fires OnDisable and
            // so OnDeactive, which unregisters the prop from PropService.
            character.gameObject.SetActive(false);
        }

        /// <summary>
        /// 更新shader
        /// </summary>
        public override void UpdateShader()
        {
            // A null material leaves the existing sprite shaders untouched.
            var shader = GameFacade.Get().GetCharacterMaterial(MapMgr.nowMapId, character.CharacterId);
            if (shader != null)
                FTHelper.SetRenderShader<SpriteRenderer>(transform, shader);
        }

        /// <summary>
        /// 蜘蛛球掉到地面
        /// </summary>
        public void DollFallToGround()
        {
            // The ground effect is a single pooled object, so its position and scale are reset on
            // every use.
            var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollFallToGround;
            go.transform.position = transform.position;
            go.transform.localScale = Vector3.one * 1;
            go.SetActive(true);
        }
    }
}
