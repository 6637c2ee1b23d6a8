namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// Stand-in for the customer-display screen device driver, which cannot be had: switching
    /// the screen mode only logs.
    /// </summary>
    public static class NewScreenHelper
    {
        public static void SetScreenMode(int mode)
        {
            Log4NetService.NotesToFile("切换屏幕模式:" + mode);
        }
    }
}
