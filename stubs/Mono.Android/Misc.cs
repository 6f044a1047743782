// Stand-in for the rest of Mono.Android that TORMETO.Droid calls: Android.Resource, Android.Runtime, Android.Net.Uri,
// Android.Bluetooth (the radio's on/off state and its broadcast) and Java.Util.Locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Android
{
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _uri;

        Uri(string uri) { _uri = uri; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => _uri.IndexOf(':') is var colon && colon > 0 ? _uri.Substring(0, colon) : null;
        public ICollection<string> QueryParameterNames => Query().Select(p => p.Key).Distinct().ToList();

        // As on Android, names and values come back with their %-escapes decoded ('+' stays).
        public string GetQueryParameter(string key) => Query().FirstOrDefault(p => p.Key == key).Value;

        IEnumerable<KeyValuePair<string, string>> Query()
        {
            var uri = _uri.Split('#')[0];
            var start = uri.IndexOf('?');
            if (start < 0)
                yield break;
            foreach (var pair in uri.Substring(start + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                yield return new KeyValuePair<string, string>(System.Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? System.Uri.UnescapeDataString(parts[1]) : "");
            }
        }

        public override string ToString() => _uri;
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        // The radio starts on; switching it broadcasts each state it passes through, as Android does.
        public bool IsEnabled { get; private set; } = true;

        public bool Enable() => Switch(true, State.TurningOn, State.On);
        public bool Disable() => Switch(false, State.TurningOff, State.Off);

        bool Switch(bool on, State passing, State reached)
        {
            if (IsEnabled == on)
                return false;
            IsEnabled = on;
            foreach (var state in new[] { passing, reached })
                App.Application.Context.SendBroadcast(new Content.Intent(ActionStateChanged).PutExtra(ExtraState, (int)state));
            return true;
        }
    }

    public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13 }
}

namespace Android.Bluetooth.LE
{
    public enum ScanMode { LowLatency = 2 }
}

namespace Java.Util
{
    public class Locale
    {
        readonly string _name;

        Locale(string name) { _name = name; }

        // The process culture as Android writes it ("de_CH" for de-CH); with none set, a device's default, en_US.
        public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name is { Length: > 0 } name ? name.Replace('-', '_') : "en_US");

        public override string ToString() => _name;
    }
}
