/*
 * Timed rune that holds an hp amount given by Init. When it is deactivated for any reason, it
 * shows a green explosion once and returns any remaining hp to the Hardwin. Being hit zeroes hp
 * first, so a destroyed rune gives nothing back. Because OnActive resets hp to 0, Init must be
 * called after the object is enabled.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 符文球
    /// </summary>
    public class RuneBall : PropCharacter
    {
        int hp;
        bool explodeFlag;
        Hardwin hardwin;

        protected override string GetModelPath()
        {
            return $"Animation\\角色\\Prop\\{CharacterName}\\model.prefab";
        }

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }
        protected override void OnAwake()
        {
            base.OnAwake();
            // autoDestroy makes the liveTime passed to Init expire the rune through OnUpdate.
            autoDestroy = true;
        }

        protected override void OnActive()
        {
            base.OnActive();
            explodeFlag = false;
            // hp is reset here, so values set by an Init call made before activation are lost.
            hp = 0;
        }

        protected override void OnDeactive()
        {
            base.OnDeactive();
            // Explode runs before the hp check, so the effect plays whether or not hp is returned.
            Explode();
            if (hp > 0)
            {
                // Runs for timed expiry and any other deactivation that leaves hp above 0.
                hardwin.AddHP(hp, hardwin, true);
            }
        }

        public void Init(float time, int hp, Hardwin hardwin)
        {
            liveTime = time;
            this.hp = hp;
            this.hardwin = hardwin;
        }

        /// <summary>
        /// 被减速子弹击中
        /// </summary>
        public override void BeATK(BeAttackParam beAttackParam)
        {
            // hp is zeroed before hiding, so OnDeactive adds nothing back to the Hardwin.
            hp = 0;
            var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetBeAttackEffect(beAttackParam.effectType, modelParent, Vector3.zero);
            go.SetActive(true);
            gameObject.SetActive(false);
        }

        void Explode()
        {
            // explodeFlag, reset in OnActive, limits the effect to once per activation.
            if (!explodeFlag)
            {
                explodeFlag = true;
                var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeRuneGreen;
                go.transform.position = transform.position;
                go.SetActive(true);
            }
        }
    }
}
