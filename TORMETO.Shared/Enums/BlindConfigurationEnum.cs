namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Read from the device (signed) and stored by TORMETO.Model.Database as an integer. None (0) has no rotation:
    /// TORMETO.Model.Ble.Unitouch tests the value against 0.
    /// </summary>
    public enum BlindConfigurationEnum
    {
        None = 0,
        LouversRotationPositiveRotationRaiseLower = 1,
        LouversRotationInfiniteRotationRaiseLower = 2,
        LouversRaiseLower = 3,
        AwningRaiseLowerRotationInfiniteRotation = 4,
        RollerRaiseLower = 5,
        BeadChainPositive = 6,
        PositiveDuolight = 7,
        BeadChainUnlimited = 8,
        UnlimitedDuolight = 9,
        ShortRetractable = 10,
        LongRetractable = 11,
        Control = 12,
        Direct = 13,
        Venetian = 14,
        ALwaysRotate = 15,
        UpOnly = 16,
        RelayOnly = 17,
        RotateOnly = 18,
        RelayUpOnly = 19,
        RelayAlwaysRotate = 20,
    }
}
