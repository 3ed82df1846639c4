using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Win32 functions used by the hooks and messages below.
    /// </summary>
    internal static class HookNativeMethods
    {
        public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);
    }

    /// <summary>
    /// A global (low-level) mouse hook that reports the screen position of every mouse button press,
    /// also those that go to windows WPF does not see, such as the web browser's.
    /// </summary>
    internal static class MouseHook
    {
        public delegate void MouseActionHandler(object sender, int x, int y);

        public static event MouseActionHandler MouseAction;

        private const int WH_MOUSE_LL = 14;

        private static HookNativeMethods.HookProc s_hookProc = HookCallback; // kept referenced while the hook is set
        private static IntPtr s_hook = IntPtr.Zero;

        public static void Start()
        {
            if (s_hook == IntPtr.Zero)
                s_hook = HookNativeMethods.SetWindowsHookEx(WH_MOUSE_LL, s_hookProc, HookNativeMethods.GetModuleHandle(null), 0);
        }

        public static void Stop()
        {
            if (s_hook != IntPtr.Zero)
                HookNativeMethods.UnhookWindowsHookEx(s_hook);
            s_hook = IntPtr.Zero;
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // WM_LBUTTONDOWN, WM_RBUTTONDOWN, WM_MBUTTONDOWN; lParam points to MSLLHOOKSTRUCT, which starts with the point
            int msg = wParam.ToInt32();
            if (nCode >= 0 && (msg == 0x201 || msg == 0x204 || msg == 0x207))
                MouseAction?.Invoke(null, Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4));
            return HookNativeMethods.CallNextHookEx(s_hook, nCode, wParam, lParam);
        }
    }

    /// <summary>
    /// A window message; for key messages the lParam is built from the keystroke fields.
    /// </summary>
    internal struct WindowMessage
    {
        public uint Msg;
        public IntPtr WParam;
        public IntPtr LParam;

        public static WindowMessage Create(uint msg, IntPtr wParam, int repeatCount, int scanCode, int extended, int context, int previousState, int transition)
        {
            int lParam = (repeatCount & 0xFFFF) | ((scanCode & 0xFF) << 16) | ((extended & 1) << 24) | ((context & 1) << 29) | ((previousState & 1) << 30) | (transition << 31);
            return new WindowMessage { Msg = msg, WParam = wParam, LParam = new IntPtr(lParam) };
        }

        public IntPtr Send(IntPtr hWnd) => HookNativeMethods.SendMessage(hWnd, Msg, WParam, LParam);
    }
}
