/*
 * Represents one custom action with an index, a name, an enabled flag and an active state that
 * raises change notifications.
 */
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Demo
{
    public class DemoDeviceCustomActionModel : ObservableObject, IDeviceCustomActionModel
    {
        public int Index { get; internal set; }
        public string Name { get; internal set; }
        private bool _isActive;
        public bool IsActive
        {
            get => _isActive;
            internal set => SetProperty(ref _isActive, value);
        }
        public bool IsEnabled { get; internal set; } = true;
        internal bool IsToggle { get; set; }

        public async Task SetActiveAsync(bool isActive, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                // The new state comes only from IsToggle and the current value. A toggle action
                // flips, so true becomes false, and any other action becomes true.
                this.IsActive = (this.IsToggle) ? !this.IsActive : true;
            });
        }
    }
}
