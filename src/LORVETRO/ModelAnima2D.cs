/*
 * Component on a character's 2D animated model. Awake caches its Animator, collider, scale and
 * main sprite. Init then binds it to a Character and applies sorting order and shader updates.
 * Motion is driven through the integer EMotion animator parameter, and pause is expressed as
 * animator speed 0.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ModelAnima2D : MonoBehaviour
    {
        public float modelScale { get; set; }
        public Animator animator { get; set; }
        public SpriteRenderer mainSprite { get; set; }

        public Collider2D modelCollider { get; set; }

        protected Character character;

        protected virtual void Awake()
        {
            animator = base.gameObject.GetComponent<Animator>();
            modelCollider = base.GetComponent<Collider2D>();
            modelScale = base.transform.localScale.y;
            // The main sprite is the child named 帧, and SetMainOrder dereferences it.
            mainSprite = FTHelper.FindChildNodeComponent<SpriteRenderer>(base.gameObject, "帧");
        }

        public void Init(Character _character)
        {
            this.character = _character;
            // Init must run before SetMainOrder or PlayMotion, because both read character.
            FTHelper.AddRenderOrder<SpriteRenderer>(base.transform, character.roleSortingOrder, null);
            UpdateShader();
        }

        /// <summary>
        /// Hook for subclasses; the base version does nothing.
        /// </summary>
        public virtual void UpdateShader() { }

        public void SetScale(float scale)
        {
            // Scales accumulate: a model at 1.5 given SetScale(2) becomes 3 on every axis, even if
            // its original x and z differed.
            modelScale *= scale;
            base.transform.localScale = Vector3.one * modelScale;
        }

        public void SetMainOrder(int offset)
        {
            mainSprite.sortingOrder = character.roleSortingOrder + offset;
        }

        public void PauseMotion()
        {
            if (animator != null)
            {
                animator.speed = 0f;
            }
        }

        public void ResumeMotion()
        {
            if (animator != null)
            {
                animator.speed = 1f;
            }
        }

        public bool IsPause()
        {
            // A speed of exactly 0 counts as paused, which is also what PlayMotion(state, 0)
            // produces.
            return animator != null && animator.speed == 0f;
        }

        public bool PlayMotion(EMotion state, float speed = 1f)
        {
            if (animator != null)
            {
                // Requesting the motion that is already set returns false and leaves the speed
                // unchanged.
                if (animator.GetInteger("EMotion") == (int)state)
                {
                    return false;
                }
                string state_str = state.ToString();
                // Used only to pick a name for the debug log. The first role-specific enum type
                // that defines this value supplies the name; otherwise the EMotion name is logged.
                System.Type[] keys = FTHelper.GetRoleMotion(character.CharacterId);
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        if (System.Enum.IsDefined(key, (int)state))
                        {
                            state_str = key.GetEnumName((int)state);
                            break;
                        }
                    }
                }
                animator.SetInteger("EMotion", (int)state);
                animator.speed = speed;
                character.LogDebug("Anima2D动作：" + state_str);
                return true;
            }
            return false;
        }
    }
}
