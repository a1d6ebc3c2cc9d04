/*
 * Lightning prop that loads model.prefab. Fall only moves it to the given world position; all
 * collision handling comes from PropCharacter.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 雷电
    /// </summary>
    public class ThunderBolt : PropCharacter
    {
        protected override string GetModelPath()
        {
            return $"Animation\\角色\\Prop\\{CharacterName}\\model.prefab";
        }

        public void Fall(Vector3 target)
        {
            transform.position = target;
        }
    }
}
