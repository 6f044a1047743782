/*
 * Implements the view-model navigation interface and is registered with the Xamarin.Forms
 * DependencyService through the assembly attribute. Navigate queues work on the main thread and
 * picks the MasterDetailNavigationManager call by the runtime type of the request, forwarding its
 * fields. The call returns before navigation runs, and a request type that no branch matches is
 * ignored.
 */
using System;
using TORMETO.ViewModel.Navigation;
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.View.Navigation.ViewModelNavigationService))]

namespace TORMETO.View.Navigation
{
    public class ViewModelNavigationService : IViewModelNavigationService
	{
		/// <summary>
		/// BeginInvokeOnMainThread queues the work and returns at once, so callers cannot await
		/// completion or receive exceptions from the navigation calls.
		/// </summary>
		public void Navigate<TNavigationRequest>(TNavigationRequest request) where TNavigationRequest : INavigationRequest
		{
			// The navigation calls run on the main thread, whichever thread Navigate was called
			// from.
			Device.BeginInvokeOnMainThread(async () =>
			{
				// Branches are tested in order and the first matching type wins, so a request
				// deriving from a type listed earlier would take that earlier branch.
				if (request is DeviceConnectionNavigationRequest connectionRequest)
				{
					await MasterDetailNavigationManager.Instance.NavigateToDeviceConnectionAsync(connectionRequest.DeviceId, connectionRequest.DeviceName, connectionRequest.ShouldConnectImmediately, connectionRequest.IsRestoringConnection);
				}
				else if (request is DeviceNavigationRequest deviceRequest)
				{
					await MasterDetailNavigationManager.Instance.NavigateToDeviceAsync(deviceRequest.Args);
				}
				else if (request is AccessPointListNavigationRequest accessPointListRequest)
				{
					await MasterDetailNavigationManager.Instance.NavigateToAccessPointListAsync(accessPointListRequest.DeviceConnectionFailedNavigationRequestArgs);
				}
                else if (request is DemoAccessPointListNavigationRequest)
                {
                    await MasterDetailNavigationManager.Instance.NavigateToSimulationAccessPointListAsync();
                }
                else if (request is DeviceSceneDetailNavigationRequest sceneRequest)
				{
					await MasterDetailNavigationManager.Instance.NavigateToDeviceSceneDetailPageAsync(sceneRequest.SceneId);
				}
				else if (request is AutoConnectInformationNavigationRequest autoConnectInformationRequest)
				{
                    await MasterDetailNavigationManager.Instance.NavigateToAutoConnectInformationAsync(autoConnectInformationRequest.AccessPointId);
				}
				else if (request is DeviceConnectionCancelNavigationRequest cancelRequest)
				{
                    // CanceledFromSimulation chooses between the simulation list and the normal
                    // access point list.
                    if (cancelRequest.CanceledFromSimulation)
                    {
                        await MasterDetailNavigationManager.Instance.NavigateToSimulationAccessPointListAsync();
                    }
                    else
                    {
                        // Called without failure args, unlike the AccessPointListNavigationRequest
                        // branch.
                        await MasterDetailNavigationManager.Instance.NavigateToAccessPointListAsync();
                    }
				}
				else if (request is DeviceLightGroupColorPickerNavigationRequest lightGroupColorPickerRequest)
				{
					await MasterDetailNavigationManager.Instance.NavigateToDeviceLightGroupColorPickerPageAsync(lightGroupColorPickerRequest.Index);
				}
				else if (request is PreferenceListNavigationRequest preferenceListRequest)
				{
					await MasterDetailNavigationManager.Instance.NavigateToPreferenceListPageAsync(preferenceListRequest.PreferenceWasDeleted);
				}
				else if (request is PreferenceNavigationRequest preferenceRequest)
				{
					// Only Id and IsNewPreference are taken from the request args.
					await MasterDetailNavigationManager.Instance.NavigateToPreferencePageAsync(preferenceRequest.Args.Id, preferenceRequest.Args.IsNewPreference);
				}
				else if(request is PreferenceQuickAccessCreatePreferenceNavigationRequest preferenceQuickAccessCreatePreferenceRequest)
                {
					//Show name selection
					await MasterDetailNavigationManager.Instance.NavigateToPreferenceQuickAccessNameConfirmationPopupPageAsync(preferenceQuickAccessCreatePreferenceRequest.Name, preferenceQuickAccessCreatePreferenceRequest.PreferenceModifications);
				}
				else if(request is DismissAutoConnectionInformationNavigationRequest)
                {
                    await MasterDetailNavigationManager.Instance.CloseAutoConnectionInformationPopupPageAsync(true);
				}
				else if(request is DismissQuickAccessNameConfirmationNavigationRequest)
                {
                    await MasterDetailNavigationManager.Instance.ClosePreferenceQuickAccessNameConfirmationPopupPageAsync(true);
				}
                else if (request is DeepLinkConnectionFailedNavigationRequest deepLinkConnectionFailedRequest)
                {
                    await MasterDetailNavigationManager.Instance.NavigateToDeepLinkConnectionFailedAsync(deepLinkConnectionFailedRequest.DuplicateFound, deepLinkConnectionFailedRequest.DeviceName);
                }
			});
		}
	}
}
