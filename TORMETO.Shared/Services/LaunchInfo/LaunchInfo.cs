using System;

namespace TORMETO.Shared.Services.LaunchInfo
{
    /// <summary>
    /// What a deep link asked for; a value stays null when the link did not give it.
    /// </summary>
    public class LaunchInfo
    {
        public Guid? DeviceId { get; set; }
        public string DeviceName { get; set; }
        public int? MinRssi { get; set; }
        public bool? ShouldConnectToFirstFound { get; set; }
    }
}
