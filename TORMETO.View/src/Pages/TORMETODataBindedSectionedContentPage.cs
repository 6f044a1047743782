/*
 * Shows one section view at a time inside a frame, driven by the sectioned view model. On
 * appearing the page subscribes to the model's PropertyChanged and shows the current ActiveSection
 * without animation. When NewActiveSection later becomes non-null, an animated switch is scheduled
 * on the main thread: fade and slide out, swap content, slide back in, then run
 * ChangeActiveSectionCommand. On disappearing it unsubscribes and tells the shown section view it
 * was removed. Subclasses supply the model, the frame and the view for each section.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using TORMETO.Shared.Enums;
using TORMETO.ViewModel;
using Xamarin.Forms;

namespace TORMETO.View.Pages
{
    public abstract class TORMETODataBindedSectionedContentPage : TORMETODataBindedContentPage
    {
        /// <summary>
        /// Guards ActivateSectionAsync against overlap: a request that arrives while an activation
        /// is running is dropped, not queued.
        /// </summary>
        bool _isActivatingSection;

        protected abstract BaseSectionedViewModel SectionedViewModel { get; }
        protected abstract Frame SectionContentFrame { get; }

        protected abstract Xamarin.Forms.View GetContentViewForSection(DeviceSectionEnum section);

        /// <summary>
        /// The base page receives the sectioned model as its ViewModel, so both names refer to the
        /// same object.
        /// </summary>
        protected override BaseViewModel ViewModel => SectionedViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so only a visible page reacts to
            // section changes.
            SectionedViewModel.PropertyChanged += ViewModel_PropertyChanged;
            // The first display is unanimated and does not execute ChangeActiveSectionCommand.
            await ActivateSectionAsync(SectionedViewModel.ActiveSection);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            SectionedViewModel.PropertyChanged -= ViewModel_PropertyChanged;

            // The outgoing view is notified, but Content itself stays assigned.
            if (SectionContentFrame.Content is BaseSectionView baseSectionContentView)
                baseSectionContentView.OnRemovedFromContentFrame();
        }

        protected virtual async Task ActivateSectionAsync(DeviceSectionEnum section, bool shouldAnimate = false)
        {
            if (!_isActivatingSection)
            {
                _isActivatingSection = true;
                if (shouldAnimate)
                {
                    await AnimateActivation();

                    // The new view is built only after the fade-out, so the swap happens while the
                    // frame is transparent and shifted 200 units left.
                    var newSectionContent = GetContentViewForSection(section);
                    if (SectionContentFrame.Content is BaseSectionView baseSectionContentView)
                        baseSectionContentView.OnRemovedFromContentFrame();
                    if (newSectionContent is BaseSectionView newBaseSectionContentView)
                        newBaseSectionContentView.OnAddedToContentFrame();
                    SectionContentFrame.Content = newSectionContent;

                    await AnimateDeactivation();

                    // Runs only on the animated path, after the slide-in has finished.
                    SectionedViewModel.ChangeActiveSectionCommand.Execute(section);
                }
                else
                {
                    var newSectionContent = GetContentViewForSection(section);
                    if (newSectionContent is BaseSectionView newBaseSectionContentView)
                        newBaseSectionContentView.OnAddedToContentFrame();
                    SectionContentFrame.Content = newSectionContent;
                }
                _isActivatingSection = false;
            }
        }

        protected virtual async Task AnimateActivation()
        {
            // Both 50 ms animations run together: the frame fades to fully transparent while
            // sliding 200 units left.
            await Task.WhenAll(
                SectionContentFrame.FadeTo(0, 50, Easing.SinIn),
                SectionContentFrame.TranslateTo(-200, 0, 50, Easing.SinIn)
            );
        }

        protected virtual async Task AnimateDeactivation()
        {
            // Jumping to +200 makes the new content enter from the right, opposite the side the
            // old content left by, and end at 0, fully opaque.
            SectionContentFrame.TranslationX = 200;
            await Task.WhenAll(
                SectionContentFrame.FadeTo(1, 50, Easing.SinIn),
                SectionContentFrame.TranslateTo(0, 0, 50, Easing.SinIn)
            );
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(SectionedViewModel.NewActiveSection):
                    // Copied into a local so the later main-thread callback uses this
                    // notification's value even if the property changes again.
                    DeviceSectionEnum? newActiveSection = SectionedViewModel.NewActiveSection;
                    // Null values are ignored.
                    if (newActiveSection.HasValue)
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ActivateSectionAsync(newActiveSection.Value, shouldAnimate: true);
                        });
                    break;
            }
        }
    }
}
