using System;
using System.Runtime.InteropServices;

namespace ALRITRA.Common.Win
{
    /// <summary>
    /// 对所有进程挂接一个 WinEvent（SetWinEventHook，WINEVENT_OUTOFCONTEXT）
    /// </summary>
    public class EventHook
    {
        public delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        private const uint WINEVENT_OUTOFCONTEXT = 0;

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        private IntPtr hook;

        // Kept so the delegate lives as long as the hook.
        private WinEventDelegate handler;

        public EventHook(WinEventDelegate handler, uint eventId)
        {
            this.handler = handler;
            hook = SetWinEventHook(eventId, eventId, IntPtr.Zero, handler, 0, 0, WINEVENT_OUTOFCONTEXT);
        }

        public void Stop()
        {
            if (hook != IntPtr.Zero)
            {
                UnhookWinEvent(hook);
                hook = IntPtr.Zero;
            }
        }
    }
}
