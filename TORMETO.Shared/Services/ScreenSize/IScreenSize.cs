/*
 * Returns the current ScreenSize, of which only Width is kept.
 */
namespace TORMETO.Shared.Services.ScreenSize
{
    public interface IScreenSize
    {
        ScreenSize GetScreenSize();
    }
}
