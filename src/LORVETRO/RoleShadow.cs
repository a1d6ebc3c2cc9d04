/*
 * Copies a character sprite's current texture into a shadow sprite's material as _RoleTex every
 * frame, so the shadow follows sprite swaps; Update does nothing until Init supplies both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO{
    public class RoleShadow : MonoBehaviour
    {
        Material shadowMat;
        SpriteRenderer roleSprite;

        public void Init(SpriteRenderer roleSprite, int sortOrder)
        {
            this.roleSprite = roleSprite;
            var renderer = this.GetComponent<SpriteRenderer>();
            renderer.sortingOrder = sortOrder;
            // In Unity, reading renderer.material gives this renderer its own material instance,
            // so setting _RoleTex affects only this shadow.
            this.shadowMat = renderer.material;
        }

        private void Update()
        {
            if (!this.shadowMat || !this.roleSprite || !this.roleSprite.sprite)
            {
                return;
            }

            this.shadowMat.SetTexture("_RoleTex", this.roleSprite.sprite.texture);
        }
    }
}
