namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// Stand-in for the shopping-bag dispenser's driver (a serial device whose command set cannot be
    /// had): sending the bag command (1 small, 2 medium, 3 large) only logs.
    /// </summary>
    public static class OutPutPackageService
    {
        public static void SendOutPackCMD(int bag)
        {
            Log4NetService.NotesToFile("出购物袋:" + bag);
        }
    }
}
