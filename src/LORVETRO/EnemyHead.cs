/*
 * Head-mounted UI for an enemy: a left grid holds at most one FuYe knife marker and a right grid
 * holds buff icons keyed by name. Init must supply the owning Enemy before SetKnife or CreateBuff,
 * because both hand that enemy on. Awake loads the buff template from resources under the right
 * grid's parent. Each change to a grid's children is followed by UIGrid.Reposition so the layout
 * stays packed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class EnemyHead : MonoBehaviour
    {
        public Transform gridRight;
        public Transform gridLeft;
        public GameObject knifeTemplate;
        private GameObject buffTemplate;

        private FuYeKnifeInfo knifeInfo;
        private UIGrid uiGridLeft;
        private Enemy enemy;
        private Dictionary<string, GameObject> buffGoDic = new Dictionary<string, GameObject>();

        public void Init(Enemy enemy)
        {
            this.enemy = enemy;
        }

        private void Awake()
        {
            uiGridLeft = gridLeft.GetComponent<UIGrid>();
            buffTemplate = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\BuffItem.prefab", gridRight.parent, "BuffTemplate");
        }

        public void SetKnife(FuYeKnifeInfo _knifeInfo)
        {
            // Only one knife is tracked. Later calls are ignored until HitKnife clears knifeInfo.
            if (knifeInfo != null) return;
            knifeInfo = _knifeInfo;
            knifeInfo.enemy = enemy;
            GameObject knife = GameObject.Instantiate(knifeTemplate);
            knife.name = knifeInfo.knifeType.ToString();
            // 爆炸型 knives get the red dagger sprite, and every other type gets the green one.
            knife.GetComponent<UISprite>().spriteName = knifeInfo.knifeType == EFuYeKnifeType.爆炸型 ? "匕首红" : "匕首绿";
            knife.SetActive(true);
            knife.transform.SetParent(gridLeft);
            knife.transform.localPosition = Vector3.zero;
            knife.transform.localScale = Vector3.one;
            uiGridLeft.Reposition();
        }

        public void HitKnife()
        {
            if (knifeInfo != null)
            {
                // Requires the player's ShiLing to be a FuYe; the cast throws otherwise.
                FuYe fuYe = (FuYe)Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                fuYe.KnifeDisappear(knifeInfo);
                // Removes the knife instance along with any other children of the left grid.
                FTHelper.DestroyChildren(gridLeft);
                uiGridLeft.Reposition();
                knifeInfo = null;
            }
        }

        public void CreateBuff(BuffInfo buffInfo, Character attacker)
        {
            GameObject go = GameObject.Instantiate(buffTemplate);
            go.name = buffInfo.goName;
            go.SetActive(true);
            go.transform.SetParent(gridRight);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Dictionary.Add throws if an icon with the same goName is already shown, so a
            // repeated buff must be refreshed with ExtendBuff rather than created again.
            buffGoDic.Add(buffInfo.goName, go);
            gridRight.GetComponent<UIGrid>().Reposition();
            go.AddComponent<UIBuff>().Init(buffInfo, enemy.info, enemy, attacker);
        }

        public void ExtendBuff(string goName)
        {
            if (buffGoDic.ContainsKey(goName)) buffGoDic[goName].GetComponent<UIBuff>().ResetTime();
        }

        public void DestroyBuff(string goName)
        {
            if (buffGoDic.ContainsKey(goName))
            {
                // Deactivated first because Destroy only takes effect at the end of the frame, and
                // the Reposition below can then lay out the grid without it.
                buffGoDic[goName].SetActive(false);
                GameObject.Destroy(buffGoDic[goName]);
                buffGoDic.Remove(goName);
                gridRight.GetComponent<UIGrid>().Reposition();
            }
        }
    }
}
