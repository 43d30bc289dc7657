using System.Collections.Generic;
using ZENRATOR.Interface;

namespace ZENRATOR.EventHandlers
{
    public class PlatformEventHandler
    {
        /// <summary>
        /// 快速搜索：处理者把找到的提示加入 returnList
        /// </summary>
        public delegate void QuickSearchHandler(string keyword, ref IList<ISearchHintData> returnList);
    }
}
