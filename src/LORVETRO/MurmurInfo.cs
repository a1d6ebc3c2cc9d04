/*
 * Plain holders for a murmur line: its text, dub name and character expression, all set by the
 * constructor. MurmurRandomInfo adds a MurmurRandomTable reference.
 */
namespace LORVETRO
{
    public class MurmurInfo
    {
        /// <summary>
        /// 闲言内容
        /// </summary>
        public string content;

        /// <summary>
        /// 配音名
        /// </summary>
        public string dubName;

        /// <summary>
        /// 角色表情
        /// </summary>
        public uint characterExpress;

        public MurmurInfo(string content, string dubName, uint characterExpress)
        {
            this.content = content;
            this.dubName = dubName;
            this.characterExpress = characterExpress;
        }
    }

    public class MurmurRandomInfo : MurmurInfo
    {
        /// <summary>
        /// 角色不同内容表格
        /// </summary>
        public MurmurRandomTable table;


        /// <summary>
        /// This constructor leaves table unset, so it is null until a caller assigns it.
        /// </summary>
        public MurmurRandomInfo(string content, string dubName, uint characterExpress) : base(content, dubName, characterExpress)
        {
        }
    }
}
