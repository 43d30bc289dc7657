namespace ZENRATOR
{
    /// <summary>
    /// 联系人扩展辅助栏中的一个项目
    /// </summary>
    public class ContactExtendItem
    {
        public int TypeId { get; set; }

        public string ItemName { get; set; }

        public string NameLabel { get; set; }

        public string ContactLabel { get; set; }
    }
}
