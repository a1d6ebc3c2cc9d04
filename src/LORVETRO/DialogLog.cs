/*
 * A serializable pair of a character id and a dialogue id, filled by its constructor and kept in
 * public fields.
 */
using System;
namespace LORVETRO
{
    [Serializable]
    public class DialogLog
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public int characterId;

        /// <summary>
        /// 记录的对话id
        /// </summary>
        public uint dialogId;

        public DialogLog(int characterId, uint dialogId)
        {
            this.characterId = characterId;
            this.dialogId = dialogId;
        }
    }
}
