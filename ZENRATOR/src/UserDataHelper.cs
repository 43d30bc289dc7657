namespace ZENRATOR
{
    /// <summary>
    /// 用户数据读取工具，由 PlatformContext.GetUserDataHelper 创建
    /// </summary>
    public class UserDataHelper
    {
    }
}
