using System;
using ZENRATOR.Interface;

namespace KnowledgeBase.Model
{
    /// <summary>
    /// 知识（一条预设回复），也是快速搜索的提示
    /// </summary>
    public class Knowledge : ISearchHintData
    {
        public int Id { get; set; }

        public int CatId { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// 1 为在快捷回复中
        /// </summary>
        public int QuikeFlag { get; set; }

        public string TitlePinYin { get; set; }

        public string TitlePinYinFirst { get; set; }

        public DateTime WriteTime { get; set; }

        public int MemberId { get; set; }

        /// <summary>
        /// 1 为在回收站中；CatId 不变，还原时回到原分类
        /// </summary>
        public int IsDelete { get; set; }

        public int DataType { get; set; }

        /// <summary>
        /// 搜索提示列表显示标题
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
