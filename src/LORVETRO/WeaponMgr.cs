/*
 * Each frame, auto-reloads the hero's refit gun (weapon item 14) once its magazine is empty. A
 * counter grows with frame time until it passes the reload time, which is the shot attack's reload
 * time minus the strengthen equip's reduction. The magazine is then refilled to capacity through
 * the scene proxy, views are notified and a sound plays.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class WeaponMgr : SubMgr
    {
        //延长换弹时间的时间值
        private float bulletReloadTimeRefit;
        //是否开始计时
        private bool startedBulletReload;

        public void SetBulletReloadTimeRefit(float delayTime)
        {
            // A negative start makes the counter need delayTime extra seconds. For example, delay
            // 1 with reload time 2 refills after 3 s of empty magazine.
            bulletReloadTimeRefit = -delayTime;
            startedBulletReload = false;
        }

        public override void Update() 
        {
            Player sid = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
            // With no hero, or no refit weapon config, there is nothing to reload.
            if (sid == null) return;
            WeaponConfig weaponConfig = sid.weaponConfigRefit;
            if (sid.weaponConfigRefit == null) return;
            //远程攻击逻辑
            if (sid.weaponConfigRefit.weaponType == EWeaponType.枪 && weaponConfig.weaponItemId == 14)
            {
                //枪
                Equip equipWeapon = sid.GetStrengthenRefit();
                float reloadTimeReduce = equipWeapon == null ? 0 : equipWeapon.BulletReloadTime;
                HandleBullet(sid, weaponConfig, reloadTimeReduce);
            }
        }

        private void HandleBullet(Player sid,WeaponConfig weaponConfig,float reloadTimeReduce)
        {
            PlayerPhysics wap = weaponConfig.GetWeaponAttack(ERoleState.射击);
            if (wap.bulletAutoLoad)
            {
                // For example, a base of 2.5 s with a 0.5 s reduction gives 2 s.
                float reloadTime = wap.bulletReloadTime - reloadTimeReduce;
                if (sid.weaponInfoRefit.bulletCount <= 0)
                {
                    // The cooldown notification is sent only while the counter is exactly 0, which
                    // is at the start of a wait that began from a reset counter.
                    if (bulletReloadTimeRefit == 0)
                    {
                        Game.Get().SendNotification("CV_SID_CD_REFITBULLET", reloadTime);
                    }
                    bulletReloadTimeRefit += Time.deltaTime;
                    if (bulletReloadTimeRefit > reloadTime)
                    {
                        // Resetting to 0 makes the next empty magazine start a fresh wait and send
                        // the cooldown notification again.
                        bulletReloadTimeRefit = 0;
                        int maxCount = sid.weaponInfoRefit.bulletCapacity;
                        sceneProxy.UpdateBulletCount(sid.CharacterId, weaponConfig.weaponItemId, maxCount);

                        Game.Get().SendNotification("CV_HERO_REFIT_INIT");
                        if (weaponConfig.weaponItemId == 14)
                        {
                            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(509,1,false,EAudioType.音效,0);
                        }
                    }
                }
            }
        }
    }
}
