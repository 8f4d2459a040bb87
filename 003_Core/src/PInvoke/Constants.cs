/*
 * Holds Win32 constants as enums: GetSystemMetrics indexes for default icon size, and the special
 * window handle values SetWindowPos takes to set Z-order.
 */
namespace Core.PInvoke
{
    public enum SystemMetrics : int
    {
        /// <summary>
        /// 默认图标宽度(像素)
        /// </summary>
        SM_CXICON = 11,
        /// <summary>
        /// 默认图标高度(像素)
        /// </summary>
        SM_CYICON = 12
    }
    public enum ZOrderPos
    {
        HWND_TOP = 0,
        HWND_BOTTOM = 1,
        HWND_TOPMOST = -1,
        HWND_NOTOPMOST = -2
    }
}
