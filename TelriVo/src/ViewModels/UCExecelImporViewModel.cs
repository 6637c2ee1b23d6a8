/*
 * Holds a view model with no state or behaviour beyond its BaseViewModel base.
 */
namespace TelriVo.ViewModels
{
    public class UCExecelImporViewModel : BaseViewModel
    {
        public UCExecelImporViewModel()
        {

        }
    }
}
