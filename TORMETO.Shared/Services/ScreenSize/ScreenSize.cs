using TORMETO.Shared.Enums;

namespace TORMETO.Shared.Services.ScreenSize
{
    /// <summary>
    /// Screen size in density-independent units; only the width is read.
    /// </summary>
    public class ScreenSize
    {
        public ScreenSize(double width, double height, PlatformEnum platform)
        {
            Width = width;
        }

        public double Width { get; }
    }
}
