/*
 * Requests the scene detail view for a scene id that only the constructor sets, through a private
 * setter.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class DeviceSceneDetailNavigationRequest : INavigationRequest
    {
        public int SceneId { get; private set; }
        public DeviceSceneDetailNavigationRequest(int sceneId)
        {
            SceneId = sceneId;
        }
    }
}
