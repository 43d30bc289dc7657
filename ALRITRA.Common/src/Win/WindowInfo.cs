using System;

namespace ALRITRA.Common.Win
{
    /// <summary>
    /// 窗口信息
    /// </summary>
    public class WindowInfo
    {
        public IntPtr Hwnd { get; set; }
        public string Title { get; set; }
        public Win32.RECT Rect { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
    }
}
