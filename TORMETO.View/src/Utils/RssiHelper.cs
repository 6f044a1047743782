/*
 * Turns an RSSI reading into a signal bar count and then into a themed image resource key, in
 * regular and small sizes. An RSSI of exactly 0 is treated as the simulation case with count -1,
 * and every other value goes through the GetRssiSignalBarCount extension. Both image methods share
 * GetRssiBarCount and pass the chosen key through ImageThemeManager, so the dark variant is
 * returned when it applies.
 */
using TORMETO.Shared.Extensions;
using TORMETO.View.Services.Managers;

namespace TORMETO.View.Utils
{
    public static class RssiHelper
    {
        /// <summary>
        /// Sentinel count for rssi 0, kept outside the 0-4 bar range so it cannot match a real bar
        /// count.
        /// </summary>
        public const int RSSI_SIGNAL_BAR_SIMULATION_COUNT = -1;
        public const string RSSI_SIGNAL_BAR_0 = "ic_signal_bars_no_signal";
        public const string RSSI_SIGNAL_BAR_1 = "ic_signal_bars_1";
        public const string RSSI_SIGNAL_BAR_2 = "ic_signal_bars_2";
        public const string RSSI_SIGNAL_BAR_3 = "ic_signal_bars_3";
        public const string RSSI_SIGNAL_BAR_4 = "ic_signal_bars_4";
        public const string RSSI_SIGNAL_BAR_SIMULATION = "ic_signal_bars_simulation";
        public const string RSSI_SIGNAL_BAR_SMALL_0 = "ic_signal_bars_small_no_signal";
        public const string RSSI_SIGNAL_BAR_SMALL_1 = "ic_signal_bars_small_1";
        public const string RSSI_SIGNAL_BAR_SMALL_2 = "ic_signal_bars_small_2";
        public const string RSSI_SIGNAL_BAR_SMALL_3 = "ic_signal_bars_small_3";
        public const string RSSI_SIGNAL_BAR_SMALL_4 = "ic_signal_bars_small_4";
        public const string RSSI_SIGNAL_BAR_SMALL_SIMULATION = "ic_signal_bars_small_simulation";

        /// <summary>
        /// Example: rssi 0 gives -1 without calling the extension. Any nonzero rssi, positive or
        /// negative, is passed to the extension unchanged.
        /// </summary>
        public static int GetRssiBarCount(int rssi)
        {
            int barCount;
            if (rssi == 0)
            {
                barCount = RSSI_SIGNAL_BAR_SIMULATION_COUNT;
            }
            else
            {
                // Returns a value on the scale of 0-4
                barCount = rssi.GetRssiSignalBarCount();
            }

            return barCount;
        }

        public static string GetRssiBarImageResourceString(int rssi)
        {
            string imageResourceString;
            // Counts 1 to 4 map to their bar images, while 0 and any count outside -1..4 fall to
            // the default no-signal image. Example: rssi 0 gives count -1 and the simulation key,
            // which becomes its _dark variant under the dark theme when that image exists.
            switch (GetRssiBarCount(rssi))
            {
                case RSSI_SIGNAL_BAR_SIMULATION_COUNT:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SIMULATION);
                    break;
                case 1:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_1);
                    break;
                case 2:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_2);
                    break;
                case 3:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_3);
                    break;
                case 4:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_4);
                    break;
                default:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_0);
                    break;
            }

            return imageResourceString;
        }

        /// <summary>
        /// Since the RSSI small is slightly narrower than regular, this method is used to get the proper bar image based on RSSI count
        /// </summary>
        /// <param name="rssi"></param>
        /// <returns>RSSI bar count image resource string.</returns>
        public static string GetRssiBarImageSmallResourceString(int rssi)
        {
            string imageResourceString;
            // Follows GetRssiBarImageResourceString with the small keys, except that the
            // simulation case returns the regular RSSI_SIGNAL_BAR_SIMULATION key.
            switch (GetRssiBarCount(rssi))
            {
                case RSSI_SIGNAL_BAR_SIMULATION_COUNT:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SIMULATION);
                    break;
                case 1:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SMALL_1);
                    break;
                case 2:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SMALL_2);
                    break;
                case 3:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SMALL_3);
                    break;
                case 4:
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SMALL_4);
                    break;
                default:
                    // Reached for count 0 and for any count the extension returns outside 1..4.
                    imageResourceString = ImageThemeManager.Instance.GetThemeImageFromResourceKey(RSSI_SIGNAL_BAR_SMALL_0);
                    break;
            }

            return imageResourceString;
        }
    }
}
