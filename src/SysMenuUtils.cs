using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace WFServiceManager
{
    /// <summary>
    /// Greys out and restores the Close command of a window's system menu, and with it the close
    /// button in the title bar, while services are started or stopped.
    /// </summary>
    internal static class SysMenuUtils
    {
        private const uint ScClose = 0xF060;
        private const uint MfByCommand = 0x0000;
        private const uint MfEnabled = 0x0000;
        private const uint MfGrayed = 0x0001;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, uint uIdEnableItem, uint uEnable);

        public static void DisableCloseButton(Window window)
        {
            SetCloseButton(window, MfGrayed);
        }

        public static void EnableCloseButton(Window window)
        {
            SetCloseButton(window, MfEnabled);
        }

        private static void SetCloseButton(Window window, uint enable)
        {
            var hMenu = GetSystemMenu(new WindowInteropHelper(window).Handle, false);
            EnableMenuItem(hMenu, ScClose, MfByCommand | enable);
        }
    }
}
