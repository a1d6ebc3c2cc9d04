/*
 * Builds a large map image from a grid of sprite tiles. Awake computes one sorting order from
 * FTConfig.mapZ and sortOrder and passes it to Init. Init finds or creates a child for each tile,
 * places it on the grid and sets its sprite, order and shadow tint. UpdateWeather handles only the
 * 夜晚 period: objects whose shadowType is not 地图阴影 are deactivated, and the rest get GameFacade's
 * materials[2] on every child SpriteRenderer. BigTextureArray wraps one row so the grid serializes
 * as an array of rows.
 */
using UnityEngine;

namespace LORVETRO
{
    [System.Serializable]
    public class BigTextureArray//二维数组的变通
    {
        public Sprite[] sprites;
    }
    public class MapBigTexture : MonoBehaviour
    {
        public float sizeX;
        public float sizeY;
        public int sortOrder;
        public EShadowType shadowType;
        public BigTextureArray[] spriteArray;

        Vector3 originScale = Vector3.zero;//原始大小
        private void Awake()
        {
            // 人物阴影 objects grow by 0.002 on each axis, and originScale keeps the scale from before
            // the change.
            if (shadowType == EShadowType.人物阴影)
            {
                originScale = transform.localScale;//原始scale
                var nowScale = originScale + Vector3.one * 0.002f;
                transform.localScale = nowScale;
            }
            // The cast truncates toward zero. For example, mapZ 0.5 and sortOrder 3 give -50 + 3 =
            // -47.
            int spriteSortOrder = -(int)(FTConfig.mapZ * 100) + sortOrder;
            Init(spriteSortOrder);
        }
        public void UpdateWeather()
        {
            var sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
            {
                if (shadowType != EShadowType.地图阴影)
                {
                    // Deactivation returns early, so deactivated objects never get the night
                    // material.
                    gameObject.SetActive(false);
                    return;
                }
                var srs = GetComponentsInChildren<SpriteRenderer>();
                if (srs != null)
                {
                    var newMaterial = GameFacade.Get().materials[2];
                    foreach (var sr in srs)
                    {
                        sr.material = newMaterial;
                    }
                }
            }
        }
        void Init(int spriteSortOrder)
        {
            if (spriteArray.Length > 0)
            {
                for (int i = 0; i < spriteArray.Length; i++)
                {
                    var spriteArray2D = spriteArray[i].sprites;
                    for (int j = 0; j < spriteArray2D.Length; j++)
                    {
                        var sprite = spriteArray2D[j];
                        // The name joins row and column digits, so row 2 column 3 is "23". A child
                        // that already has that name is reused instead of created.
                        string tranName = i.ToString() + j.ToString();
                        Transform tran = FTHelper.FindChildNode(gameObject, tranName);
                        if (tran == null)
                        {
                            GameObject childObj = new GameObject(tranName);
                            tran = childObj.transform;
                            tran.SetParent(transform);
                            childObj.AddComponent<SpriteRenderer>();
                        }
                        tran.localScale = Vector3.one;
                        tran.localEulerAngles = Vector3.zero;

                        // Tile centres sit half a tile in from the top-left, with x growing right
                        // and y growing down. With sizeX 512 and sizeY 256, row 1 column 2 lands
                        // at (12.8, -3.84).
                        float posX = sizeX * (j + 0.5f) * 0.01f;
                        float posY = sizeY * (i + 0.5f) * -0.01f;
                        if (shadowType == EShadowType.地图阴影)
                        {
                            // 地图阴影 tiles are pulled back 0.01 per column and row so neighbours
                            // overlap slightly. The same tile moves to (12.78, -3.83).
                            posX -= j * 0.01f;
                            posY += i * 0.01f;
                        }
                        tran.localPosition = new Vector3(posX, posY, 0);

                        var sr = tran.GetComponent<SpriteRenderer>();
                        sr.sprite = sprite;
                        sr.sortingOrder = spriteSortOrder;
                        // 地图阴影 tiles are tinted to 0.6 alpha. 人物阴影 tiles get 0.4 alpha and move to
                        // the "ShadowOnRole" layer.
                        if (shadowType == EShadowType.地图阴影)
                        {
                            sr.color = new Color(1f, 1f, 1f, 0.6f);
                        }
                        else if (shadowType == EShadowType.人物阴影)
                        {
                            tran.gameObject.layer = LayerMask.NameToLayer("ShadowOnRole");
                            sr.color = new Color(1f, 1f, 1f, 0.4f);
                        }
                    }
                }
            }
        }
    }
}
