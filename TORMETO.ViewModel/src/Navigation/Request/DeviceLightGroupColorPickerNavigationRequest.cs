/*
 * Requests the light group color picker, passing an integer Index along with it.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class DeviceLightGroupColorPickerNavigationRequest : INavigationRequest
    {
        public int Index { get; set; }
    }
}
