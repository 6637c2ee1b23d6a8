// Stand-in for Lierda.WPFHelper's IC card reader (outside code, not to be had here): no reader is
// attached, so ReadCard reads no card and gives an empty card number.
namespace Lierda.WPFHelper
{
    public static class ICCard
    {
        public static string ReadCard()
        {
            return "";
        }
    }
}
