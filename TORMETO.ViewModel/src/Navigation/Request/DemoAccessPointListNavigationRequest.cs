/*
 * Empty marker request; its type alone asks for the demo access point list.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class DemoAccessPointListNavigationRequest : INavigationRequest
    {   
    }
}
