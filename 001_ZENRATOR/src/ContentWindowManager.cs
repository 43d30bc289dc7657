namespace ZENRATOR
{
    /// <summary>
    /// 内容窗口管理器
    /// </summary>
    public class ContentWindowManager
    {
    }
}
