using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ALRITRA.Common.Win
{
    /// <summary>
    /// user32 窗口操作
    /// </summary>
    public static class Win32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private const int GWL_EXSTYLE = -20;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string title);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, int title);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string className, string title);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wParam, string lParam);

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hwnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowTextLength(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hwnd, out RECT rect);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        /// <summary>
        /// 在 parent 之下任意层级查找窗口：先找直接子窗口，再逐个子窗口向下找
        /// </summary>
        public static IntPtr FindWindow2(IntPtr parent, IntPtr childAfter, string className, string title)
        {
            IntPtr found = FindWindowEx(parent, childAfter, className, title);
            if (found != IntPtr.Zero)
            {
                return found;
            }
            IntPtr child = FindWindowEx(parent, IntPtr.Zero, null, null);
            while (child != IntPtr.Zero)
            {
                found = FindWindow2(child, IntPtr.Zero, className, title);
                if (found != IntPtr.Zero)
                {
                    return found;
                }
                child = FindWindowEx(parent, child, null, null);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// 窗口的扩展样式（WS_EX_*）
        /// </summary>
        public static uint GetWindowStyle(IntPtr hwnd)
        {
            return (uint)GetWindowLong(hwnd, GWL_EXSTYLE);
        }

        public static string GetWindowClass(IntPtr hwnd)
        {
            StringBuilder sb = new StringBuilder(256);
            GetClassName(hwnd, sb, sb.Capacity);
            return sb.ToString();
        }

        public static string GetWindowText(IntPtr hwnd)
        {
            StringBuilder sb = new StringBuilder(GetWindowTextLength(hwnd) + 1);
            GetWindowText(hwnd, sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// hwnd 不是窗口时返回 null
        /// </summary>
        public static WindowInfo GetWindowInfo(IntPtr hwnd)
        {
            RECT rect;
            if (!IsWindow(hwnd) || !GetWindowRect(hwnd, out rect))
            {
                return null;
            }
            WindowInfo info = new WindowInfo();
            info.Hwnd = hwnd;
            info.Title = GetWindowText(hwnd);
            info.Rect = rect;
            info.Width = rect.Right - rect.Left;
            info.Height = rect.Bottom - rect.Top;
            info.Left = rect.Left;
            info.Top = rect.Top;
            return info;
        }
    }
}
