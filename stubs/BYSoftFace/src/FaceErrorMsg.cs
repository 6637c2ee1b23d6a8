// Stand-in for the BYSoftFace SDK's FaceErrorMsg (outside code, not to be had here): it turns a
// face service error into the text shown to the cashier, here the service's message and its code.
namespace BYSoftFace
{
    public static class FaceErrorMsg
    {
        public static string Convert(string errorCode, string errorMsg)
        {
            return errorMsg + "(" + errorCode + ")";
        }
    }
}
