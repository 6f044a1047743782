using System.Collections;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// Response returned from <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadGlobalLiveDataRequest"/>.
    /// </summary>
    public class ReadGlobalLiveDataResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadGlobalLiveDataRequest"/>.
        /// </summary>
        public int PayloadSize { get; internal set; }

        /// <summary>
        /// Bit array containing the three following states: <see cref="Unitouch.GlobalScenes.SCENE1"/>, <see cref="Unitouch.GlobalScenes.SCENE2"/>, or <see cref="Unitouch.GlobalScenes.SCENE3"/>.
        /// </summary>
        /// <remarks>
        /// Zero (0) indicates the scene state is off.
        /// One (1) indicates the scene state is on.
        /// </remarks>
        public BitArray ActiveScenes { get; set; }

        /// <summary>
        /// Indicates whether the ecovue is active.
        /// </summary>
        public EcoVueEnum Ecovue { get; set; }

        /// <summary>
        /// CO2 concentration in parts per million re: Unitouch controller - not the same as CO2 at the device.
        /// </summary>
        public int CO2 { get; set; }

        /// <summary>
        /// Humidity percentage.
        /// </summary>
        public int Humidity { get; set; }

        /// <summary>
        /// HVAC Mode selected.
        /// </summary>
        public HVACModeEnum HVACMode { get; set; }

        /// <summary>
        /// Temperature sensor reading.
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        /// HVAC temperature setpoint.
        /// </summary>
        public double Setpoint { get; set; }

        /// <summary>
        /// The fan's current speed.
        /// </summary>
        public int FanSpeed { get; set; }

        /// <summary>
        /// The fan's state - `ON` for automated fan`, `OFF` for manually selected.
        /// </summary>
        public AutoModeEnum FanSpeedAuto { get; set; }
    }
}
