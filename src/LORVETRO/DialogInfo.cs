/*
 * Holds one dialog request: a dialog id, optional target and left character ints, a table
 * reference that neither constructor sets, and a bindHeroAtClose flag.
 */
using Stars;

namespace LORVETRO
{
    public class DialogInfo
    {
        public uint dialogId;
        public DialogTable dialogTable;
        public int targetCharacter;
        public int leftCharacter;

        //结束对话时能否绑定到主控
        public bool bindHeroAtClose;

        public DialogInfo(uint dialogId)
        {
            this.dialogId = dialogId;
        }

        public DialogInfo(uint dialogId, int targetCharacter, int leftCharacter) : this(dialogId)
        {
            this.targetCharacter = targetCharacter;
            this.leftCharacter = leftCharacter;
        }
    }
}
