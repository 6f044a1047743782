using System;
using Xamarin.Forms;

namespace TORMETO.View.Controls.Indexables
{
    /// <summary>
    /// Image of one picker step. It shows one of the four configured sources, chosen by whether
    /// the step is selected and whether the alternate set is in use; it starts unselected.
    /// </summary>
    public class IndexableSelectableImage : Image
    {
        private readonly IndexableSelectableImageConfiguration _configuration;

        public IndexableSelectableImage(IndexableSelectableImageConfiguration configuration)
        {
            _configuration = configuration;
            AutomationId = configuration.AutomationId;
            HeightRequest = configuration.ImageHeight;
            Source = configuration.UnselectedImageSource;
        }

        public Int16 Index => _configuration.Index;

        public void Select(bool alternate)
        {
            Source = alternate ? _configuration.SelectedAlternateImageSource : _configuration.SelectedImageSource;
        }

        public void Unselect(bool alternate)
        {
            Source = alternate ? _configuration.UnselectedAlternateImageSource : _configuration.UnselectedImageSource;
        }
    }
}
