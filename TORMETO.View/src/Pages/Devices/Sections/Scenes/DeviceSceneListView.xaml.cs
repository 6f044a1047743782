/*
 * Shows a scene list bound to a new scene-list view model and clears each row selection, so rows
 * never stay highlighted.
 */
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.ViewModel.Sections;
using TORMETO.ViewModel;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    using TORMETO.Model.Shared.Logging;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceSceneListView : BaseSectionView
    {
        static ILog Log => LogProvider.For<DeviceSceneListView>();

        public DeviceSceneListView() : base(new DeviceSceneListViewModel())
        {
            Log.Trace($"Constructor for {nameof(DeviceSceneListViewModel)}");
            // Set before InitializeComponent so XAML bindings resolve against the view model when
            // created.
            BindingContext = ViewModel;

            InitializeComponent();
        }

        /// <summary>
        /// Clearing raises this event once more with null, which changes nothing further.
        /// </summary>
        private void SceneList_ItemSelected(object sender, SelectedItemChangedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
