/*
 * What a scene change affects; values are implicit, so Intensity is 0 and the default.
 */
namespace TORMETO.Shared.Enums
{
    public enum SceneChangeTypeEnum
    {
        Intensity,
        Color,
        Both,
        Auto,
        TemperatureContactClosure,
        LevelAndRotation,
        LevelContactClosure,
        RotateContactClosure,
    }
}
