using System;

namespace ZENRATOR.Model
{
    /// <summary>
    /// 同步结果：数据的去向，或同步失败
    /// </summary>
    [Flags]
    public enum SyncAction
    {
        Failed = 0,
        /// <summary>
        /// 本地数据替换了服务器的副本
        /// </summary>
        Upload = 1,
        /// <summary>
        /// 服务器的副本写入了本地
        /// </summary>
        Download = 2
    }
}
