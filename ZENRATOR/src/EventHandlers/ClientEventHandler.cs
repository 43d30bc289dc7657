using System;
using ALRITRA.Common.Win;
using ZENRATOR.Interface;

namespace ZENRATOR.EventHandlers
{
    public class ClientEventHandler
    {
        public delegate void ClientHelperChangingHandler(object sender, IClientHelper oldClientHelper, IClientHelper newClientHelper);

        public delegate void ChatWindowForegroundHandler(object sender, WindowInfo winInfo);

        /// <summary>
        /// 处理者把 isClosed 设为 true 时，辅助器保留当前聊天窗口
        /// </summary>
        public delegate void ChatWindowClosedHandler(object sender, WindowInfo winInfo, IntPtr hwnd, out bool isClosed);

        public delegate void ChatWindowRectChangedHandler(object sender, WindowInfo winInfo);
    }
}
