namespace TORMETO.Shared.Services.ImageTheme
{
    public interface IImageThemeService
    {
        /// <summary>
        /// The key of the image to show for key in the current theme.
        /// </summary>
        string ResolveImageResourceKey(string key);
    }
}
