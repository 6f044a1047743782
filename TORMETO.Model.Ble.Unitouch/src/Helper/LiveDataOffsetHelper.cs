/*
 * Collects offsets into the live data arrays for the global, lights, blinds and custom action
 * sections, plus helpers that locate the fields of a repeated group. Each helper multiplies the
 * group index by a per-group stride, adds the first group's field offset and casts the sum to
 * short.
 */
namespace TORMETO.Model.Ble.Unitouch.Helper
{
  public class LiveDataOffsetHelper
  {
    /// <summary>
    /// Global section offsets are fixed, and the spacing between consecutive entries is 4, 1, 2, 2,
    /// 1, 4, 4 and 4.
    /// </summary>
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_ACTIVESCENES = 0;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_ECOVUE = 4;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_HUMIDITY = 5;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_CO2 = 7;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_HVACMODE = 9;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_AMBIENT_TEMPERATURE = 10;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_TEMPERATURE_SETPOINT = 14;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_FANSPEED = 18;
    public const short LIVEDATA_ARRAY_GLOBAL_OFFSET_FANSPEED_FEEDBACK = 22;

    public const short LIVEDATA_ARRAY_LIGHT_OFFSET_GLOBAL_INTENSITY = 0;
    public const short LIVEDATA_ARRAY_LIGHT_OFFSET_GLOBAL_INTENSITY_FEEDBACK = 4;
    /// <summary>
    /// Group fields start at 8, after the two global light fields, and each group repeats
    /// intensity, feedback and color four apart.
    /// </summary>
    public const short LIVEDATA_ARRAY_LIGHT_OFFSET_GROUP_INTENSITY = 8;
    public const short LIVEDATA_ARRAY_LIGHT_OFFSET_GROUP_INTENSITY_FEEDBACK = 12;
    public const short LIVEDATA_ARRAY_LIGHT_OFFSET_GROUP_COLOR = 16;

    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GLOBAL_LEVEL = 0;
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GLOBAL_LEVEL_FEEDBACK = 4;
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GLOBAL_ROTATION = 8;
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GLOBAL_ROTATION_FEEDBACK = 12;
    /// <summary>
    /// Blind groups start at 16, after the four global blind fields, with level, level feedback,
    /// rotation and rotation feedback four apart.
    /// </summary>
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_LEVEL = 16;
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_LEVEL_FEEDBACK = 20;
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_ROTATION = 24;
    public const short LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_ROTATION_FEEDBACK = 28;

    public const short LIVEDATA_ARRAY_ACTION_OFFSET_STATE = 0;

    /// <summary>
    /// Per-group strides: a light group spans 12, a blind group 16 and a custom action 1.
    /// </summary>
    public const short LIVEDATA_ARRAY_LIGHT_GROUP_PROP_COUNT = 12;
    public const short LIVEDATA_ARRAY_BLIND_GROUP_PROP_COUNT = 16;
    public const short LIVEDATA_ARRAY_CUSTOM_ACTION_PROP_COUNT = 1;

    /// <summary>
    /// Example: group 2 gives 8 + 12 × 2 = 32, with its feedback at 36 and its color at 40. Index 0
    /// returns the first group's offset. The int result is cast to short without a check, so sums
    /// above 32767 wrap to negative values.
    /// </summary>
    public static short GetLightGroupIntensityOffset(int index) {
      return (short)(LIVEDATA_ARRAY_LIGHT_OFFSET_GROUP_INTENSITY + LIVEDATA_ARRAY_LIGHT_GROUP_PROP_COUNT * index);
    }

    public static short GetLightGroupIntensityFeedbackOffset(int index) {
      return (short)(LIVEDATA_ARRAY_LIGHT_OFFSET_GROUP_INTENSITY_FEEDBACK + LIVEDATA_ARRAY_LIGHT_GROUP_PROP_COUNT * index);
    }

    public static short GetLightGroupColorOffset(int index)
    {
      return (short)(LIVEDATA_ARRAY_LIGHT_OFFSET_GROUP_COLOR + LIVEDATA_ARRAY_LIGHT_GROUP_PROP_COUNT * index);
    }

    /// <summary>
    /// Example: blind group 1 gives 16 + 16 × 1 = 32, with level feedback at 36, rotation at 40 and
    /// rotation feedback at 44.
    /// </summary>
    public static short GetBlindGroupLevelOffset(int index)
    {
      return (short)(LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_LEVEL + LIVEDATA_ARRAY_BLIND_GROUP_PROP_COUNT * index);
    }

    public static short GetBlindGroupLevelFeedbackOffset(int index)
    {
      return (short)(LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_LEVEL_FEEDBACK + LIVEDATA_ARRAY_BLIND_GROUP_PROP_COUNT * index);
    }

    public static short GetBlindGroupRotationOffset(int index)
    {
      return (short)(LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_ROTATION + LIVEDATA_ARRAY_BLIND_GROUP_PROP_COUNT * index);
    }

    public static short GetBlindGroupRotationFeedbackOffset(int index)
    {
      return (short)(LIVEDATA_ARRAY_BLIND_OFFSET_GROUP_ROTATION_FEEDBACK + LIVEDATA_ARRAY_BLIND_GROUP_PROP_COUNT * index);
    }

    /// <summary>
    /// Each action occupies one slot, so action 5 is at offset 5.
    /// </summary>
    public static short GetCustomActionStateOffset(int index)
    {
      return (short)(LIVEDATA_ARRAY_ACTION_OFFSET_STATE + LIVEDATA_ARRAY_CUSTOM_ACTION_PROP_COUNT * index);
    }
  }
}
