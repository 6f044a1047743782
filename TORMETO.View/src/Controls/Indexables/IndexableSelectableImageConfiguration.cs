/*
 * Settings for one IndexableSelectableImage: its step index, height, AutomationId, and the four
 * image sources it switches between.
 */
using System;

namespace TORMETO.View.Controls.Indexables
{
    public class IndexableSelectableImageConfiguration
    {
        public Int16 Index { get; set; }
        public double ImageHeight { get; set; }
        public string UnselectedImageSource { get; set; }
        public string UnselectedAlternateImageSource { get; set; }
        public string SelectedImageSource { get; set; }
        public string SelectedAlternateImageSource { get; set; }
        public string AutomationId { get; set; }
    }
}
