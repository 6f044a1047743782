namespace TORMETO.Shared.Services.LaunchInfo
{
    public interface ILaunchInfoService
    {
        /// <summary>
        /// Null when the app was not launched from a deep link.
        /// </summary>
        LaunchInfo LaunchInfo { get; }

        void ResetLaunchInfo();
    }
}
