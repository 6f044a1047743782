using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Responses.Data
{
    /// <summary>
    /// Live state of one blind group.
    /// </summary>
    public class BlindLiveData
    {
        /// <summary>
        /// Blind level percentage (open/close).
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Blind rotation percentage (visibility through blinds).
        /// </summary>
        public int Rotation { get; set; }

        /// <summary>
        /// Indicates that this blind's level is set in a state of auto(enabled) or not.
        /// </summary>
        public AutoModeEnum LevelAuto { get; set; }

        /// <summary>
        /// Indicates that this blind's rotation is set in a state of auto(enabled) or not.
        /// </summary>
        public AutoModeEnum RotationAuto { get; set; }
    }
}
