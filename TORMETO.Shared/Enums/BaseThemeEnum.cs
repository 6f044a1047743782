namespace TORMETO.Shared.Enums
{
    public enum BaseThemeEnum
    {
        Dark,
    }
}
