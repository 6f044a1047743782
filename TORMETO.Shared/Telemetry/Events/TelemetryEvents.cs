/*
 * Each class is one analytics event type built on BaseTelemetryEvent, and each constructor maps
 * its arguments to fixed keys. The event Name is the class name without the suffix, so
 * AccessPointFilterTelemetryEvent is sent as "AccessPointFilter". Values become invariant-culture
 * strings: a bool reads "True" or "False", an enum its member name, a Guid its 36-character
 * hyphenated form, and a double 21.5 stays "21.5" in any locale. A null string value becomes an
 * empty string. Classes without their own constructor use the base with no arguments, so they send
 * only their name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORMETO.Shared.Enums;

namespace TORMETO.Shared.Telemetry.Events
{
    // The events the app tracks. Each passes its constructor's arguments on as the event's properties.

    public class AccessPointFilterTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// The values false, 5, -80 and 12 would be sent as "False", "5", "-80" and "12" under
        /// these four keys.
        /// </summary>
        public AccessPointFilterTelemetryEvent(bool favoritesOnly, int maxDevices, int minRssi, int accessPointCount)
            : base(("FavoritesOnly", favoritesOnly), ("MaxDevices", maxDevices), ("MinRssi", minRssi), ("AccessPointCount", accessPointCount)) { }
    }

    public class AccessPointRefreshTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Most events here carry IsSimulation, so simulated activity can be told apart from real
        /// activity within the same event.
        /// </summary>
        public AccessPointRefreshTelemetryEvent(bool isSimulation) : base(("IsSimulation", isSimulation)) { }
    }

    public class AccessPointSelectTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Same keys as DeviceFavoriteTelemetryEvent; Favorite is sent as "None" or "Favorite".
        /// </summary>
        public AccessPointSelectTelemetryEvent(Guid id, bool isSimulation, string name, FavoriteEnum favorite)
            : base(("Id", id), ("IsSimulation", isSimulation), ("Name", name), ("Favorite", favorite)) { }
    }

    public class ActionInvokedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Index is formatted as a decimal string; a null name is sent as an empty string.
        /// </summary>
        public ActionInvokedTelemetryEvent(int index, string name, bool isSimulation)
            : base(("Index", index), ("Name", name), ("IsSimulation", isSimulation)) { }
    }

    /// <summary>
    /// Has no properties; only the name "AddPreference" is sent.
    /// </summary>
    public class AddPreferenceTelemetryEvent : BaseTelemetryEvent
    {
    }

    public class AnalyticsPreferenceChangedTelemetryEvent : BaseTelemetryEvent
    {
        public AnalyticsPreferenceChangedTelemetryEvent(bool isOpted) : base(("IsOpted", isOpted)) { }
    }

    public class AppColorThemePreferenceChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// The theme is sent by member name, "Light" or "Dark".
        /// </summary>
        public AppColorThemePreferenceChangedTelemetryEvent(AppColorThemeEnum appColorTheme) : base(("AppColorTheme", appColorTheme)) { }
    }

    /// <summary>
    /// One property per modification: its type name and its displayed value.
    /// </summary>
    public class ApplyPreferenceTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Each key becomes a property name, so two modifications keyed "BlindLevel" leave only the
        /// second. The values are already strings and pass through unchanged. A null modifications
        /// list throws ArgumentNullException in Select, and so does a null key, from the
        /// dictionary.
        /// </summary>
        public ApplyPreferenceTelemetryEvent(IEnumerable<KeyValuePair<string, string>> modifications)
            : base(modifications.Select(m => (m.Key, (object)m.Value)).ToArray()) { }
    }

    public class AutoConnectPreferenceChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Sent as "Disabled", "FirstDeviceFound" or "SingleDeviceOnly".
        /// </summary>
        public AutoConnectPreferenceChangedTelemetryEvent(AutoConnectionEnum autoConnection) : base(("AutoConnection", autoConnection)) { }
    }

    public class BleReadTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// payloadSize and elapsedMilliseconds are sent as decimal strings, so 20 and 153 become
        /// "20" and "153".
        /// </summary>
        public BleReadTelemetryEvent(Guid deviceId, int payloadSize, long elapsedMilliseconds)
            : base(("DeviceId", deviceId), ("PayloadSize", payloadSize), ("ElapsedMilliseconds", elapsedMilliseconds)) { }
    }

    public class BleWriteTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Same as BleReadTelemetryEvent but without PayloadSize.
        /// </summary>
        public BleWriteTelemetryEvent(Guid deviceId, long elapsedMilliseconds)
            : base(("DeviceId", deviceId), ("ElapsedMilliseconds", elapsedMilliseconds)) { }
    }

    public class BlindGroupChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Property and Value arrive as strings, so the caller decides their text; only GroupIndex
        /// and IsSimulation are formatted here.
        /// </summary>
        public BlindGroupChangedTelemetryEvent(string property, string value, int groupIndex, string groupName, bool isSimulation)
            : base(("Property", property), ("Value", value), ("GroupIndex", groupIndex), ("GroupName", groupName), ("IsSimulation", isSimulation)) { }
    }

    public class BlindsChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// BlindGroupChangedTelemetryEvent without GroupIndex and GroupName.
        /// </summary>
        public BlindsChangedTelemetryEvent(string property, string value, bool isSimulation)
            : base(("Property", property), ("Value", value), ("IsSimulation", isSimulation)) { }
    }

    /// <summary>
    /// Has no properties, so the name alone is sent.
    /// </summary>
    public class DemoModeSelectTelemetryEvent : BaseTelemetryEvent
    {
    }

    public class DeviceConnectCancelTelemetryEvent : BaseTelemetryEvent
    {
        public DeviceConnectCancelTelemetryEvent(bool isSimulation) : base(("IsSimulation", isSimulation)) { }
    }

    public class DeviceConnectConfirmTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Short form: IsSimulation and the section flags are absent from the event rather than
        /// sent as false.
        /// </summary>
        public DeviceConnectConfirmTelemetryEvent(Guid id, string name) : base(("Id", id), ("Name", name)) { }

        /// <summary>
        /// Full form: each section flag goes under its own key as "True" or "False", seven
        /// properties in all.
        /// </summary>
        public DeviceConnectConfirmTelemetryEvent(Guid id, bool isSimulation, string name, bool lights, bool temperature, bool fan, bool blinds)
            : base(("Id", id), ("IsSimulation", isSimulation), ("Name", name), ("Lights", lights), ("Temperature", temperature), ("Fan", fan), ("Blinds", blinds)) { }
    }

    public class DeviceFavoriteTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Same keys as AccessPointSelectTelemetryEvent; only the event name differs.
        /// </summary>
        public DeviceFavoriteTelemetryEvent(Guid id, bool isSimulation, string name, FavoriteEnum favorite)
            : base(("Id", id), ("IsSimulation", isSimulation), ("Name", name), ("Favorite", favorite)) { }
    }

    public class DeviceGlobalLightsOffTelemetryEvent : BaseTelemetryEvent
    {
        public DeviceGlobalLightsOffTelemetryEvent(bool isSimulation, string deviceName)
            : base(("IsSimulation", isSimulation), ("DeviceName", deviceName)) { }
    }

    public class DeviceGlobalLightsOnTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Same shape as DeviceGlobalLightsOffTelemetryEvent; only the event name tells on from
        /// off.
        /// </summary>
        public DeviceGlobalLightsOnTelemetryEvent(bool isSimulation, string deviceName)
            : base(("IsSimulation", isSimulation), ("DeviceName", deviceName)) { }
    }

    public class DeviceSectionActivatedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Section is a flags enum: a single section is sent by name, such as "Blinds", a combined
        /// Lights | Fan reads "Lights, Fan", and 0 reads "Unspecified".
        /// </summary>
        public DeviceSectionActivatedTelemetryEvent(DeviceSectionEnum section, bool isSimulation)
            : base(("Section", section), ("IsSimulation", isSimulation)) { }
    }

    public class EditPreferenceTelemetryEvent : BaseTelemetryEvent
    {
    }

    public class FanAutoChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Auto reads "Disabled", "Off" or "Auto", and Mode reads "Analog" or "Auto", so both keys
        /// can hold "Auto".
        /// </summary>
        public FanAutoChangedTelemetryEvent(AutoModeEnum auto, FanModeEnum mode, bool isSimulation)
            : base(("Auto", auto), ("Mode", mode), ("IsSimulation", isSimulation)) { }
    }

    public class FanSpeedChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Speed is a double whose range depends on Mode, 0..100 for Analog and 0..3 for Auto; an
        /// analog speed of 42.5 is sent as "42.5".
        /// </summary>
        public FanSpeedChangedTelemetryEvent(double speed, FanModeEnum mode, bool isSimulation)
            : base(("Speed", speed), ("Mode", mode), ("IsSimulation", isSimulation)) { }
    }

    public class GlobalLightsAutoChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Auto is sent by member name, like FanAutoChangedTelemetryEvent.
        /// </summary>
        public GlobalLightsAutoChangedTelemetryEvent(AutoModeEnum auto, bool isSimulation)
            : base(("Auto", auto), ("IsSimulation", isSimulation)) { }
    }

    public class GlobalLightsIntensityChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Intensity is an int and is sent as a decimal string.
        /// </summary>
        public GlobalLightsIntensityChangedTelemetryEvent(int intensity, bool isSimulation)
            : base(("Intensity", intensity), ("IsSimulation", isSimulation)) { }
    }

    public class GlobalLightsRaiseLowerTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Both directions use this one event; the Raise key holds "True" or "False".
        /// </summary>
        public GlobalLightsRaiseLowerTelemetryEvent(bool raise, bool isSimulation)
            : base(("Raise", raise), ("IsSimulation", isSimulation)) { }
    }

    public class GlobalLightsToggleOffTelemetryEvent : BaseTelemetryEvent
    {
        public GlobalLightsToggleOffTelemetryEvent(bool isSimulation) : base(("IsSimulation", isSimulation)) { }
    }

    public class GlobalLightsToggleOnTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Same shape as GlobalLightsToggleOffTelemetryEvent; only the event name differs.
        /// </summary>
        public GlobalLightsToggleOnTelemetryEvent(bool isSimulation) : base(("IsSimulation", isSimulation)) { }
    }

    public class HelpTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Page is a caller-given string; a null page becomes an empty value.
        /// </summary>
        public HelpTelemetryEvent(bool isSimulation, string page) : base(("IsSimulation", isSimulation), ("Page", page)) { }
    }

    public class LightsGroupChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Same keys as BlindGroupChangedTelemetryEvent; only the event name tells lights from
        /// blinds.
        /// </summary>
        public LightsGroupChangedTelemetryEvent(string property, string value, int groupIndex, string groupName, bool isSimulation)
            : base(("Property", property), ("Value", value), ("GroupIndex", groupIndex), ("GroupName", groupName), ("IsSimulation", isSimulation)) { }
    }

    public class NavigateTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Page is sent as the caller gives it, next to IsSimulation.
        /// </summary>
        public NavigateTelemetryEvent(string page, bool isSimulation) : base(("Page", page), ("IsSimulation", isSimulation)) { }
    }

    /// <summary>
    /// Has no properties, so the name alone is sent.
    /// </summary>
    public class PreferenceDeleteTelemetryEvent : BaseTelemetryEvent
    {
    }

    public class PreferenceNameChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Carries only the name text, with no preference id.
        /// </summary>
        public PreferenceNameChangedTelemetryEvent(string name) : base(("Name", name)) { }
    }

    public class PreferenceSectionActivatedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Like DeviceSectionActivatedTelemetryEvent but without IsSimulation.
        /// </summary>
        public PreferenceSectionActivatedTelemetryEvent(DeviceSectionEnum section) : base(("Section", section)) { }
    }

    public class PreferenceSectionValueChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Modification is sent by name, such as "BlindLevel", and Value is a double, so a setpoint
        /// of 22.5 is sent as "22.5".
        /// </summary>
        public PreferenceSectionValueChangedTelemetryEvent(PreferenceModificationEnum modification, double value)
            : base(("Modification", modification), ("Value", value)) { }
    }

    public class PreferenceSectionValueDiscardedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// Discards are recorded per section, not per modification.
        /// </summary>
        public PreferenceSectionValueDiscardedTelemetryEvent(DeviceSectionEnum section) : base(("Section", section)) { }
    }

    public class SceneToggledTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// SceneId is sent as a decimal string beside SceneName, and IsActive as "True" or "False".
        /// </summary>
        public SceneToggledTelemetryEvent(int sceneId, string sceneName, bool isActive, bool isSimulation)
            : base(("SceneId", sceneId), ("SceneName", sceneName), ("IsActive", isActive), ("IsSimulation", isSimulation)) { }
    }

    public class TemperatureSetpointChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// HVACMode arrives as a string rather than HVACModeEnum, so the caller's text is sent as
        /// it is; Unit reads "Celsius" or "Fahrenheit".
        /// </summary>
        public TemperatureSetpointChangedTelemetryEvent(double setpoint, TemperatureUnitEnum unit, string hvacMode, bool isSimulation)
            : base(("Setpoint", setpoint), ("Unit", unit), ("HVACMode", hvacMode), ("IsSimulation", isSimulation)) { }
    }

    public class TemperatureUnitPreferenceChangedTelemetryEvent : BaseTelemetryEvent
    {
        /// <summary>
        /// The unit is sent by member name, "Celsius" or "Fahrenheit".
        /// </summary>
        public TemperatureUnitPreferenceChangedTelemetryEvent(TemperatureUnitEnum unit) : base(("Unit", unit)) { }
    }
}
