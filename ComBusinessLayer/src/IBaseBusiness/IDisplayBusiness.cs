/*
 * Contract for sending text to a display, tagged with a DisplayInfoType.
 */
using ComBusinessLayer.BaseBusiness;
namespace ComBusinessLayer.IBaseBusiness {
    public interface IDisplayBusiness {
        void DisplayHandle(string sDisplayContent,DisplayInfoType iDisplayType);
    }
}
