/*
 * Cancels a device connection, flagging whether the cancel came from simulation.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class DeviceConnectionCancelNavigationRequest : INavigationRequest
    {
        public bool CanceledFromSimulation { get; set; }
    }
}
