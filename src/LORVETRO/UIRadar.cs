/*
 * Serializable holder that instantiates the small and big radar prefabs under two parents, keeps
 * one of them visible, and refreshes both. Init must run before ShowBigRadar or Refresh, because
 * both use the radars Init creates.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    [System.Serializable]
    public class UIRadar
    {
        public bool showFlag{get;set;}
        public RadarSmall smallRadar{get;set;}
        public RadarBig bigRadar{get;set;}

        public Transform bigRadarTrans;

        public Transform smallRadarTrans;

        public void Init()
        {
            GameObject smallRadarPrefab = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\RadarSmall.prefab", smallRadarTrans, null, true);
            smallRadar = smallRadarPrefab.GetComponent<RadarSmall>();
            smallRadar.RefreshRadar();
            
            GameObject bigRadarPrefab = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\RadarBig.prefab", bigRadarTrans, null, true);
            bigRadar = bigRadarPrefab.GetComponent<RadarBig>();
            bigRadar.InitRadar(21,150);
            // The big radar starts hidden by zero scale rather than deactivation, so its Start and
            // RefreshRadar still run.
            bigRadarPrefab.transform.localScale = Vector3.zero;
        }

 

        public void ShowBigRadar()
        {
            // showFlag starts false, so the first call shows the big radar.
            showFlag = !showFlag;
            // The mask is optional; when found, it is shown only while the big radar is.
            Transform mask = LORVETRO.FTHelper.FindChildNode(bigRadarTrans.gameObject,"mask");
            if (mask)
            {
                mask.gameObject.SetActive(showFlag);                
            }      
             if (showFlag)
            {
                bigRadar.transform.localScale = Vector3.one;
                smallRadar.transform.localScale = Vector3.zero;
            }
            else
            {
                bigRadar.transform.localScale = Vector3.zero;
                smallRadar.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Both radars refresh even while hidden, so the big radar's change pulses compare against
        /// the latest values.
        /// </summary>
        public void Refresh()
        {
            smallRadar.RefreshRadar();
            bigRadar.RefreshRadar();
        }
    }
}
