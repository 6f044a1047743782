namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// The device sends 0..5 (higher values read as 5); the icon name is "ic_ecovue_" + the value.
    /// </summary>
    public enum EcoVueEnum
    {
        None = 0,
        Level_1 = 1,
        Level_2 = 2,
        Level_3 = 3,
        Level_4 = 4,
        Unknown = 5,
        Eco16 = 16,
        Eco32 = 32,
    }
}
