namespace ZENRATOR.DataBase
{
    /// <summary>
    /// 数据同步管理器
    /// </summary>
    public class SyncDataManager
    {
    }
}
