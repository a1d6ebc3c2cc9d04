/*
 * Exposes the chapter enum value as a constant under StageConfig.Chapter.
 */
namespace LORVETRO
{
    public static class StageConfig
    {
        /// <summary>
        /// 章节
        /// </summary>
        public static class Chapter
        {
            public const EChapter 第一章 = EChapter.第一章;
        }
    }
}
