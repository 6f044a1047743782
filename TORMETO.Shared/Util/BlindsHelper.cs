/*
 * Builds parallel arrays once, at class load, from the two angle tables. Select keeps the order of
 * each table, so index i of every derived array belongs to the angle at index i of its table. A
 * picker step can therefore look up its image key and AutomationId by the same index.
 */
using System;
using System.Linq;

namespace TORMETO.Shared.Util
{
    /// <summary>
    /// Slat angle tables of the rotating blinds, one entry per step in ascending order, and the
    /// image keys and AutomationIds of each step. Positive rotation has four steps (0 to 90),
    /// infinite rotation five (-90 to 90), the angles the demo devices snap to.
    /// </summary>
    public static class BlindsHelper
    {
        /// <summary>
        /// These two tables must stay declared above the arrays built from them. Static fields
        /// initialize in textual order, so a table moved below would still be null when Select
        /// runs, and loading the class would throw.
        /// </summary>
        public static readonly int[] POSITIVE_ANGLE_STEPS = { 0, 30, 60, 90 };
        public static readonly int[] INFINITE_ANGLE_STEPS = { -90, -45, 0, 45, 90 };

        /// <summary>
        /// Each of these holds four entries, in the order 0, 30, 60, 90. For example, the first
        /// array runs from ic_device_blinds_rotation_0_unselected to
        /// ic_device_blinds_rotation_90_unselected.
        /// </summary>
        public static readonly string[] ROTATION_FOUR_UNSELECTED_IMAGESOURCES = ImageSources(POSITIVE_ANGLE_STEPS, "unselected");
        public static readonly string[] ROTATION_FOUR_UNSELECTED_AUTO_IMAGESOURCES = ImageSources(POSITIVE_ANGLE_STEPS, "unselected_auto");
        public static readonly string[] ROTATION_FOUR_SELECTED_IMAGESOURCES = ImageSources(POSITIVE_ANGLE_STEPS, "selected");
        public static readonly string[] ROTATION_FOUR_SELECTED_AUTO_IMAGESOURCES = ImageSources(POSITIVE_ANGLE_STEPS, "selected_auto");
        public static readonly string[] ROTATION_FOUR_SELECTED_PREFERENCE_IMAGESOURCES = ImageSources(POSITIVE_ANGLE_STEPS, "selected_preference");
        public static readonly string[] ROTATION_FOUR_AUTOMATIONID_VALUES = AutomationIds(POSITIVE_ANGLE_STEPS);

        public static readonly string[] ROTATION_FIVE_UNSELECTED_IMAGESOURCES = ImageSources(INFINITE_ANGLE_STEPS, "unselected");
        public static readonly string[] ROTATION_FIVE_UNSELECTED_AUTO_IMAGESOURCES = ImageSources(INFINITE_ANGLE_STEPS, "unselected_auto");
        public static readonly string[] ROTATION_FIVE_SELECTED_IMAGESOURCES = ImageSources(INFINITE_ANGLE_STEPS, "selected");
        public static readonly string[] ROTATION_FIVE_SELECTED_AUTO_IMAGESOURCES = ImageSources(INFINITE_ANGLE_STEPS, "selected_auto");
        public static readonly string[] ROTATION_FIVE_SELECTED_PREFERENCE_IMAGESOURCES = ImageSources(INFINITE_ANGLE_STEPS, "selected_preference");
        public static readonly string[] ROTATION_FIVE_AUTOMATIONID_VALUES = AutomationIds(INFINITE_ANGLE_STEPS);

        // e.g. ic_device_blinds_rotation_minus45_selected
        private static string[] ImageSources(int[] angles, string state)
        {
            // The key is prefix, angle name and state; for example, 45 with selected_auto gives
            // ic_device_blinds_rotation_45_selected_auto.
            return angles.Select(a => $"ic_device_blinds_rotation_{AngleName(a)}_{state}").ToArray();
        }

        private static string[] AutomationIds(int[] angles)
        {
            // For example, -90 gives BlindRotationStepminus90 and 0 gives BlindRotationStep0.
            return angles.Select(a => $"BlindRotationStep{AngleName(a)}").ToArray();
        }

        private static string AngleName(int angle)
        {
            // A negative angle is written as minus plus its absolute value, so -45 becomes
            // minus45, while 0 and 90 keep their digits.
            return (angle < 0 ? "minus" : string.Empty) + Math.Abs(angle);
        }
    }
}
