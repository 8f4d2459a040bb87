/*
 * Keeps Left, Top, Right and Bottom in declared order, matching the Win32 RECT layout for interop.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace Core.Utils
{
    /// <summary>
    /// 窗口Rect
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rectangle
    {
        public int Left, Top, Right, Bottom;
    }
}
