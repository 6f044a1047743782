namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Light is also the default (0) of the pages' AppColorTheme property; the app and the
    /// renderers tell only Light from Dark.
    /// </summary>
    public enum AppColorThemeEnum
    {
        Light = 0,
        Dark = 1,
    }
}
