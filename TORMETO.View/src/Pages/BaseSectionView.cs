/*
 * Forwards being added to or removed from a content frame to the view model's appearing and
 * disappearing hooks.
 */
using TORMETO.ViewModel;
using Xamarin.Forms;

namespace TORMETO.View.Pages
{
    public class BaseSectionView : ContentView
    {
        /// <summary>
        /// With this constructor, ViewModel stays null unless a subclass overrides it.
        /// </summary>
        public BaseSectionView()
        {
        }

        public BaseSectionView(BaseViewModel viewModel) => ViewModel = viewModel;

        public virtual BaseViewModel ViewModel { get; }

        public virtual void OnAddedToContentFrame() => ViewModel.OnAppearing();

        public virtual void OnRemovedFromContentFrame() => ViewModel.OnDisappearing();
    }
}
