using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolviVo
{
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using Accessibility;
    using ALRITRA.Common.Win;
    using ZENRATOR.EventHandlers;
    using ZENRATOR.Interface;

    using LiveMsgrClientHelper;

    using ChatWindowForegroundHandler = ZENRATOR.EventHandlers.ClientEventHandler.ChatWindowForegroundHandler;
    using ChatWindowClosedHandler = ZENRATOR.EventHandlers.ClientEventHandler.ChatWindowClosedHandler;
    using ChatWindowRectChangedHandler = ZENRATOR.EventHandlers.ClientEventHandler.ChatWindowRectChangedHandler;

    /// <summary>
    /// Watches for messenger chat windows through WinEvent hooks plus a 500 ms foreground poll,
    /// tracks the active one in currentWinInfo, and raises foreground, unforeground and
    /// rect-changed events for it.
    /// </summary>
    public class LiveMsgr2011Client : IClientHelper
    {
        private const int ClientBorderSize = 0;  // 外语版边框需要设为零，否则对不准

        private bool isOpen;

        private static EventHook windowForegroundHook;
        private static EventHook windowMoveSizeEnd;
        private WindowInfo currentWinInfo;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Win32 API KeyBoard_event
        /// </summary>
        [DllImport("user32", EntryPoint = "keybd_event", CallingConvention = CallingConvention.Winapi)]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// The hook delegates are kept in static fields so the garbage collector cannot collect
        /// them while native code still calls back through them.
        /// </summary>
        private static EventHook.WinEventDelegate onWindowForegroundHandler;
        private static EventHook.WinEventDelegate onWindowMoveSizeEndHandler;

        #region Property EventHandlers

        /// <summary>
        /// 聊天窗口激活处理
        /// </summary>
        private ChatWindowForegroundHandler onChatWindowForeground;
        /// <summary>
        /// 聊天窗口关闭（活动）处理
        /// </summary>
        private ChatWindowClosedHandler onChatWindowUnForeground;
        /// <summary>
        /// 聊天窗口状态改变（宽高）处理
        /// </summary>
        private ChatWindowRectChangedHandler onChatWindowRectChanged;

        /// <summary>
        /// 聊天窗口激活
        /// </summary>
        public event ChatWindowForegroundHandler OnChatWindowForeground
        {
            // Lock-free subscribe: combine against a snapshot and retry until no other thread has
            // replaced the field in between.
            add
            {
                ChatWindowForegroundHandler handler = onChatWindowForeground;
                ChatWindowForegroundHandler comparand;
                do
                {
                    comparand = handler;
                    ChatWindowForegroundHandler updated = (ChatWindowForegroundHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange(ref onChatWindowForeground, updated, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                ChatWindowForegroundHandler handler = onChatWindowForeground;
                ChatWindowForegroundHandler comparand;
                do
                {
                    comparand = handler;
                    ChatWindowForegroundHandler updated = (ChatWindowForegroundHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange(ref onChatWindowForeground, updated, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        ///  聊天窗口关闭（活动）
        /// </summary>
        public event ChatWindowClosedHandler OnChatWindowUnForeground
        {
            add
            {
                ChatWindowClosedHandler handler = onChatWindowUnForeground;
                ChatWindowClosedHandler comparand;
                do
                {
                    comparand = handler;
                    ChatWindowClosedHandler updated = (ChatWindowClosedHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange(ref onChatWindowUnForeground, updated, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                ChatWindowClosedHandler handler = onChatWindowUnForeground;
                ChatWindowClosedHandler comparand;
                do
                {
                    comparand = handler;
                    ChatWindowClosedHandler updated = (ChatWindowClosedHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange(ref onChatWindowUnForeground, updated, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// 聊天窗口大小改变事件
        /// </summary>
        public event ChatWindowRectChangedHandler OnChatWindowRectChanged
        {
            add
            {
                ChatWindowRectChangedHandler handler = onChatWindowRectChanged;
                ChatWindowRectChangedHandler comparand;
                do
                {
                    comparand = handler;
                    ChatWindowRectChangedHandler updated = (ChatWindowRectChangedHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange(ref onChatWindowRectChanged, updated, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                ChatWindowRectChangedHandler handler = onChatWindowRectChanged;
                ChatWindowRectChangedHandler comparand;
                do
                {
                    comparand = handler;
                    ChatWindowRectChangedHandler updated = (ChatWindowRectChangedHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange(ref onChatWindowRectChanged, updated, comparand);
                }
                while (handler != comparand);
            }
        }
        public bool IsEnableSendChatMessage
        {
            get { return false; }
        }

        public bool IsEnablePasteChatMessage
        {
            get { return true; }
        }

        #endregion
        public bool IsOpen
        {
            get { return isOpen; }
            set { isOpen = value; }
        }
        public LiveMsgr2011Client()
        {
            
        }

        /// <summary>
        /// The finalizer stops the shared static hooks, so a second client instance being finalized
        /// would also stop the hooks of any live instance.
        /// </summary>
        ~LiveMsgr2011Client()
        {
            this.Stop();
        }

        /// <summary>
        /// 开启监听
        /// </summary>
        public void Start()
        {
            // Start overwrites the static hooks and delegates, so only the most recently started
            // instance receives hook callbacks.
            onWindowForegroundHandler = this.OnWindowForeground;
            onWindowMoveSizeEndHandler = this.OnWindowMoveSizeEnd;

            // 当前窗口激活
            windowForegroundHook = new EventHook(
                onWindowForegroundHandler, 3u);
            // 窗口调整大小结束
            windowMoveSizeEnd = new EventHook(onWindowMoveSizeEndHandler,
                11u);

            // This hook is not stored in a field, so Stop never stops it.
            new EventHook(onWindowMoveSizeEndHandler, 23u);

            // The poll catches focus leaving a chat window when no foreground event arrives; as a
            // Forms timer it ticks on the UI thread, so Start must run on a thread with a message
            // loop.
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Interval = 500;
            this.timer.Tick += this.timer_Tick;
            this.timer.Start();
        }

        /// <summary>
        /// Runs every tick while anything else is in front, so unforeground handlers get repeated
        /// calls; after currentWinInfo is cleared they are skipped because winInfo is null.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            IntPtr fore = Win32.GetForegroundWindow();

            if (!this.CheckIsMsnChatWindow(fore))
            {
                this.isOpen = false;
                this.DoChatWindowUnForeground(this.currentWinInfo, fore);
            }
        }

        /// <summary>
        /// 当前窗口调整大小完成时事件
        /// </summary>
        private void OnWindowMoveSizeEnd(IntPtr hwineventhook, uint eventtype, IntPtr hwnd, int idobject, int idchild, uint dweventthread, uint dwmseventtime)
        {
            // Only chat windows are reported; move and size ends of other windows are ignored.
            if (!this.CheckIsMsnChatWindow(hwnd))
                return;

            // The tracked window's rect is updated from the window that fired, even if that is not
            // the current chat window; with no current window CorrectSize does nothing and the
            // handler receives null.
            if (this.onChatWindowRectChanged != null)
            {
                WindowInfo winInfo = Win32.GetWindowInfo(hwnd);
                this.CorrectSize(this.currentWinInfo, winInfo.Rect);
                this.onChatWindowRectChanged(this, currentWinInfo);
            }
        }

        public void Stop()
        {
            try
            {
                if (windowForegroundHook != null)
                    windowForegroundHook.Stop();

                if (windowMoveSizeEnd != null)
                    windowMoveSizeEnd.Stop();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 验证是否Live聊天窗口
        /// </summary>
        public bool CheckIsMsnChatWindow(IntPtr hwnd)
        {
            // A chat window is recognised by its exact style value, its class name, and a title
            // that either starts with the tabbed-conversation prefix or contains '@' after the
            // first character.
            uint winStyle = Win32.GetWindowStyle(hwnd);
            if (winStyle != 65792)
            {
                return false;
            }
            string winClass = Win32.GetWindowClass(hwnd);
            if (String.IsNullOrEmpty(winClass))
                return false;
            if (String.IsNullOrEmpty(winClass) || !winClass.Equals("TabbedHostWndClass"))
            {
                return false;
            }
            string title = Win32.GetWindowText(hwnd);
            // If the title text is null, StartsWith throws here.
            if (String.IsNullOrEmpty(winClass) || (!title.StartsWith("对话(") && title.IndexOf("@") <= 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 当前窗口切换事件
        /// </summary>
        private void OnWindowForeground(IntPtr hwineventhook, uint eventtype, IntPtr hwnd, int idobject, int idchild, uint dweventthread, uint dwmseventtime)
        {
            try
            {
                if (!this.CheckIsMsnChatWindow(hwnd))
                {
                    this.isOpen = false;
                    this.DoChatWindowUnForeground(this.currentWinInfo, hwnd);
                    return;
                }
                var windowInfo = Win32.GetWindowInfo(hwnd);

                if (null == windowInfo)
                    return;
                // Windows under 170 by 30 pixels are treated as not open, for example a minimised
                // or collapsed chat frame.
                if (windowInfo.Height < 30 || windowInfo.Width < 170)
                {
                    this.DoChatWindowUnForeground(this.currentWinInfo, hwnd);
                    return;
                }
                this.isOpen = true;

                // Width, Height, Left and Top are recomputed from Rect so they always match it.
                this.CorrectSize(windowInfo, windowInfo.Rect);

                if (null == this.currentWinInfo)
                {
                    this.currentWinInfo = windowInfo;
                    this.DoChatWindowForeground(this.currentWinInfo);
                    return;
                }
                // Refocusing the same window only refreshes its info and raises foreground again,
                // without an unforeground first.
                if (this.currentWinInfo.Hwnd == hwnd)
                {
                    this.currentWinInfo = windowInfo;
                    this.DoChatWindowForeground(this.currentWinInfo);
                    return;
                }

                // Switching between two chat windows raises unforeground for the old one before
                // foreground for the new one.
                this.DoChatWindowUnForeground(currentWinInfo, hwnd);

                this.currentWinInfo = windowInfo;
                this.DoChatWindowForeground(currentWinInfo);
            }
            catch (Exception )
            {

            }
        }

       

        private void DoChatWindowForeground(WindowInfo winInfo)
        {
            try
            {
                if (this.onChatWindowForeground == null || null == winInfo)
                {
                    return;
                }
            
                this.onChatWindowForeground(this, winInfo);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// A handler may set isClosed to true to keep currentWinInfo; otherwise the tracked window
        /// is forgotten and later pastes return false.
        /// </summary>
        private void DoChatWindowUnForeground(WindowInfo winInfo, IntPtr hwnd)
        {
            try
            {
                bool isClosed = false;

                if (this.onChatWindowUnForeground != null && winInfo != null)
                {
                    this.onChatWindowUnForeground(this, winInfo, hwnd, out isClosed);
                }

                if (!isClosed)
                    this.currentWinInfo = null;
            }
            catch (Exception ex)
            {
            }
        }

        private void CorrectSize(WindowInfo windowInfo, Win32.RECT r)
        {
            if (null == windowInfo)
            {
                return;
            }
            try
            {
                windowInfo.Rect = r;
                windowInfo.Width = r.Right - r.Left;
                windowInfo.Height = r.Bottom - r.Top;
                windowInfo.Left = r.Left;
                windowInfo.Top = r.Top;
            }
            catch (Exception e1)
            {
            }
        }

        /// <summary>
        /// Windows Live Messenger 2011
        /// </summary>
        public string Name
        {
            get { return "Msn2011"; }
            set { }
        }

        /// <summary>
        /// 自动发送消息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool SendChatMessage(string msg)
        {
            // Needs a tracked chat window; the result is always false, even after keys are sent.
            if (null == currentWinInfo)
                return false;
            try
            {
                //窗口句柄
                IntPtr msgSendHandle = Win32.FindWindow2(currentWinInfo.Hwnd, IntPtr.Zero, "RichEditComponent", null);

                if (!msgSendHandle.Equals(IntPtr.Zero))
                {
                    // Pastes via the clipboard with WM_PASTE (0x302), waits so the paste lands,
                    // then focuses and sends Alt+S; the user's clipboard content is replaced.
                    System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, msg);
                    Win32.SendMessage(msgSendHandle, 0x302, 0, 0);
                    Thread.Sleep(100);
                    Win32.SetForegroundWindow(msgSendHandle);
                    System.Windows.Forms.SendKeys.SendWait("%s");

                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 粘贴消息到发送框
        /// </summary>
        /// <param name="msg">粘贴的信息</param>
        /// <returns></returns>
        public bool PasteChatMessage(string msg)
        {
            if (null == currentWinInfo)
                return false;

            // The title prefix decides between the tabbed layout and the single-window layout.
            string title = currentWinInfo.Title;
            if (title.StartsWith("对话("))
            {
                PasteMessageTabsWindow(currentWinInfo.Hwnd, msg);
            }
            else
            {
                this.PasteMessageSingleWindow(currentWinInfo.Hwnd, msg);
            }

            return false;
        }


        private void PasteMessageTabsWindow(IntPtr hwnd, string msg)
        {
            IntPtr childPtr = Win32.FindWindowEx(hwnd, IntPtr.Zero, "WLXDUI", 0);
            var iid = new Guid("618736e0-3c3d-11cf-810c-00aa00389b71");
            IAccessible msaa = null;
            // Takes the client object of the WLXDUI child, then walks up to its parent so the
            // search covers the whole window tree.
            if (LiveMsgrClientHelper.Msaa.AccessibleObjectFromWindow(childPtr, Msaa.OBJID_CLIENT, ref iid, ref msaa) != 0)
                return;

            msaa = (IAccessible)msaa.accParent;
            LiveMsgrClientHelper.Msaa.EnumeAccessibleChildObjects(msaa, child => EnumeTabsWindowAccessibleObjectsCallback(child, msg));
        }
        private bool EnumeTabsWindowAccessibleObjectsCallback(IAccessible child, string msg)
        {
            string className = null;
            int role = 0;
            int state = 0;

            try
            {
                className = child.get_accName(0);
                role = (int)child.get_accRole(0);
                state = (int)child.get_accState(0);
            }
            catch (Exception e)
            {
            }

            // A tab page is a focusable client object whose name holds '@' after the first
            // character; only its subtree is searched for the input box.
            if (((int)Msaa.AccessibleStates.STATE_SYSTEM_FOCUSABLE == state) && (role == (int)Msaa.AccessibleRoles.ROLE_SYSTEM_CLIENT) && !string.IsNullOrEmpty(className) && className.IndexOf("@") > 0)
            {
                LiveMsgrClientHelper.Msaa.EnumeAccessibleChildObjects(child, accessibleObject => EnumeSingleWindowAccessibleObjectsCallback(accessibleObject, msg));
                return true;
            }
            var childCount = child.accChildCount;
            if (childCount > 0)
            {
                LiveMsgrClientHelper.Msaa.EnumeAccessibleChildObjects(child, accessibleObject => EnumeTabsWindowAccessibleObjectsCallback(accessibleObject, msg));
            }
            return false;
        }

        private void PasteMessageSingleWindow(IntPtr winHwnd, string msg)
        {
            IntPtr childPtr = Win32.FindWindowEx(winHwnd, IntPtr.Zero, "WLXDUI", 0);

            var iid = new Guid("618736e0-3c3d-11cf-810c-00aa00389b71");
            IAccessible msaa = null;
            if (LiveMsgrClientHelper.Msaa.AccessibleObjectFromWindow(childPtr, Msaa.OBJID_CLIENT, ref iid, ref msaa) != 0)
                return;

            msaa = (IAccessible)msaa.accParent;
            LiveMsgrClientHelper.Msaa.EnumeAccessibleChildObjects(msaa, child => EnumeSingleWindowAccessibleObjectsCallback(child, msg));
        }

        private bool EnumeSingleWindowAccessibleObjectsCallback(IAccessible accessible, string msg)
        {

            string name = null;
            try
            {
                name = accessible.get_accName(0);
            }
            catch (Exception ex)
            {

            }
            // The input box is matched by its accessible name and description exactly as the
            // messenger shows them, so another UI language will not match.
            if (!string.IsNullOrEmpty(name) && name.Equals("输入"))
            {
                string value = accessible.get_accDescription(0);
                if (!string.IsNullOrEmpty(value) && value.Equals("在此输入您的消息"))
                {

                    try
                    {
                        string v = accessible.get_accValue(0);
                        v = string.IsNullOrEmpty(v) ? "" : v;
                        // The message is appended to any text already typed instead of replacing
                        // it.
                        accessible.set_accValue(0, v + msg);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            // The search descends every subtree and always returns false, so every matching box
            // gets the text.
            int childCount = accessible.accChildCount;
            if (childCount > 0)
            {
                LiveMsgrClientHelper.Msaa.EnumeAccessibleChildObjects(accessible, accessibles => EnumeSingleWindowAccessibleObjectsCallback(accessibles, msg));
            }
            return false;
        }

        public void SendMsg(string wintitle, string cont)
        {
            IntPtr hwnd = IntPtr.Zero;
            try
            {
                hwnd = Win32.FindWindow("StandardWindow", wintitle);
                if (!hwnd.Equals(IntPtr.Zero))
                {
                    IntPtr msgSendHandle = Win32.FindWindow2(hwnd, IntPtr.Zero, "RichEditComponent", null);
                    if (!msgSendHandle.Equals(IntPtr.Zero))
                    {
                        System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, cont);
                        // Posted asynchronously, so the clipboard may change before the paste
                        // runs; the string argument is not used by WM_PASTE.
                        Win32.PostMessage(msgSendHandle, 0x0302, IntPtr.Zero, "sdfsdfd");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
