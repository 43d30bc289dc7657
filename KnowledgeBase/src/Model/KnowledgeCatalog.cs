namespace KnowledgeBase.Model
{
    /// <summary>
    /// 知识分类
    /// </summary>
    public class KnowledgeCatalog
    {
        /// <summary>
        /// 分类类型：快捷回复、回收站、会员自己的分类
        /// </summary>
        public enum CatalogTypes
        {
            SystemCatalog = 0,
            Recovery = 1,
            UserCatalog = 2
        }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 1 为锁定
        /// </summary>
        public int IsLocked { get; set; }

        /// <summary>
        /// CatalogTypes 的值
        /// </summary>
        public int CatalogType { get; set; }

        /// <summary>
        /// 系统分类的键：Quike（快捷回复）、Recovery（回收站）、Default（默认分类）
        /// </summary>
        public string Key { get; set; }

        public int MemberId { get; set; }
    }
}
