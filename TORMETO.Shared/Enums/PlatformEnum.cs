/*
 * Platform handed to ScreenSize, whose constructor keeps only the width.
 */
namespace TORMETO.Shared.Enums
{
    public enum PlatformEnum
    {
        Android,
    }
}
