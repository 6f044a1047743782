using TORMETO.Shared.Enums;
using System.Drawing;

namespace TORMETO.Model.Ble.Unitouch.Responses.Data
{
    /// <summary>
    /// Live state of one light group.
    /// </summary>
    public class LightLiveData
    {
        /// <summary>
        /// Light intensity percentage.
        /// </summary>
        public int Intensity { get; set; }

        /// <summary>
        /// Indicates that this light source's intensity is set in a state of auto(enabled) or not.
        /// </summary>
        public AutoModeEnum Auto { get; set; }

        /// <summary>
        /// The R/G/B color.  It might be <see langword="null"/> if the light source doesn't have this control.
        /// </summary>
        public Color? Color { get; set; }
    }
}
