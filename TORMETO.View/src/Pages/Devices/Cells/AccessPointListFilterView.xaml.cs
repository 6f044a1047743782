/*
 * Ties a filter view to a view model that it creates and binds itself, passing each change in the
 * view's visibility on to the view model.
 */
using TORMETO.ViewModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Devices\\Cells\\AccessPointListFilterView.xaml")]
    public partial class AccessPointListFilterView : ContentView
    {
        private AccessPointListFilterViewModel _viewModel;

        public AccessPointListFilterView()
        {
            // The view model becomes the binding context before InitializeComponent runs, so the
            // XAML bindings resolve against it when they are created.
            BindingContext = _viewModel = new AccessPointListFilterViewModel();
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only IsVisible changes reach the view model: showing the view calls OnAppearing, and
            // hiding it calls OnDisappearing.
            if (propertyName == "IsVisible")
            {
                if (IsVisible)
                    _viewModel.OnAppearing();
                else
                {
                    _viewModel.OnDisappearing();
                }
            }
        }
    }
}
