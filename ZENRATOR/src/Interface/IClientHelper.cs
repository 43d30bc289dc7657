using System;
using ZENRATOR.EventHandlers;

namespace ZENRATOR.Interface
{
    /// <summary>
    /// Contract for the component that drives the game's chat box. Check IsEnableSendChatMessage or
    /// IsEnablePasteChatMessage before calling the matching method, because either method can
    /// return false. PasteChatMessage expects the chat box to be empty first.
    /// OnChatWindowUnForeground is typed with the ChatWindowClosedHandler delegate, so handlers for
    /// it take that delegate's signature.
    /// </summary>
    public interface IClientHelper
    {
        #region 属性

        /// <summary>
        /// 支持发送聊天信息的窗口类名称,默认为Afx:00400000:8:00010003:00000006:000100D5,即LOL的聊天窗口类名称，
        /// 与使用Spy++查看到的窗口类名不同
        /// </summary>
        String Name { get; set; }

        #endregion

        /// <summary>
        /// 发送聊天信息
        /// </summary>
        /// <returns>是否发送成功</returns>
        bool SendChatMessage(String msg);

        /// <summary>
        /// 向游戏聊天窗口粘贴消息
        ///  调用此方法前，请确认游戏窗口聊天文本框中没有任何数据。
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        bool PasteChatMessage(String msg);


        #region 事件

        /// <summary>
        /// 聊天窗口激活时触发后
        /// </summary>
        event ClientEventHandler.ChatWindowForegroundHandler OnChatWindowForeground;

        /// <summary>
        /// 聊天窗口失去焦点时触发事件。
        /// </summary>
        event ClientEventHandler.ChatWindowClosedHandler OnChatWindowUnForeground;


        /// <summary>
        /// 聊天窗口位置更改事件
        /// </summary>
        event ClientEventHandler.ChatWindowRectChangedHandler OnChatWindowRectChanged;

        #endregion


        /// <summary>
        /// 启动基本
        /// </summary>
        void Start();

        /// <summary>
        /// 停止服务
        /// </summary>
        void Stop();

        /// <summary>
        /// 是否支持发送聊天信息
        /// </summary>
        bool IsEnableSendChatMessage { get; }

        /// <summary>
        /// 是否支持粘贴聊天信息
        /// </summary>
        bool IsEnablePasteChatMessage { get; }
    }

}
