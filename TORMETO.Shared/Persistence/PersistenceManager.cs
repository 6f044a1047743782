using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using TORMETO.Shared.Enums;

namespace TORMETO.Shared.Persistence
{
    /// <summary>
    /// The app's settings, kept as JSON in a file in MyDocuments. Initialize loads the file; every
    /// set writes the file at once and raises PropertyChanged with the property's name. Nothing here
    /// needs Xamarin.Forms, so it can be used before Forms starts.
    /// </summary>
    public sealed class PersistenceManager : INotifyPropertyChanged
    {
        private const string SETTINGS_FILE_NAME = "tormeto_settings.json";

        public static PersistenceManager Instance { get; } = new PersistenceManager();

        public event PropertyChangedEventHandler PropertyChanged;

        private readonly object _syncLock = new object();
        private Settings _settings = new Settings();

        private PersistenceManager()
        {
        }

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), SETTINGS_FILE_NAME);

        /// <summary>
        /// Loads the stored settings; with no file, every setting keeps its default.
        /// </summary>
        public void Initialize()
        {
            lock (_syncLock)
            {
                _settings = File.Exists(FilePath) ? JsonSerializer.Deserialize<Settings>(File.ReadAllText(FilePath)) ?? new Settings() : new Settings();
            }
        }

        public AppColorThemeEnum PreferedAppColorTheme
        {
            get => _settings.PreferedAppColorTheme;
            set => Save(s => s.PreferedAppColorTheme = value);
        }

        public AutoConnectionEnum PreferedAutoConnectionMethod
        {
            get => _settings.PreferedAutoConnectionMethod;
            set => Save(s => s.PreferedAutoConnectionMethod = value);
        }

        public TemperatureUnitEnum PreferedTemperatureUnit
        {
            get => _settings.PreferedTemperatureUnit;
            set => Save(s => s.PreferedTemperatureUnit = value);
        }

        public bool IsAnalyticsOpted
        {
            get => _settings.IsAnalyticsOpted;
            set => Save(s => s.IsAnalyticsOpted = value);
        }

        public bool IsTermsAndConditionsOpted
        {
            get => _settings.IsTermsAndConditionsOpted;
            set => Save(s => s.IsTermsAndConditionsOpted = value);
        }

        public bool ListFiltersActive
        {
            get => _settings.ListFiltersActive;
            set => Save(s => s.ListFiltersActive = value);
        }

        public bool ListFilterFavoritesOnly
        {
            get => _settings.ListFilterFavoritesOnly;
            set => Save(s => s.ListFilterFavoritesOnly = value);
        }

        public int ListFilterMaxDevices
        {
            get => _settings.ListFilterMaxDevices;
            set => Save(s => s.ListFilterMaxDevices = value);
        }

        public int ListFilterMinRssi
        {
            get => _settings.ListFilterMinRssi;
            set => Save(s => s.ListFilterMinRssi = value);
        }

        private void Save(Action<Settings> change, [CallerMemberName] string propertyName = "")
        {
            lock (_syncLock)
            {
                change(_settings);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(_settings));
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The stored form. The defaults are the neutral values: analytics and terms not accepted,
        /// no device limit (0) and no signal threshold (-120).
        /// </summary>
        private class Settings
        {
            public AppColorThemeEnum PreferedAppColorTheme { get; set; }
            public AutoConnectionEnum PreferedAutoConnectionMethod { get; set; }
            public TemperatureUnitEnum PreferedTemperatureUnit { get; set; }
            public bool IsAnalyticsOpted { get; set; }
            public bool IsTermsAndConditionsOpted { get; set; }
            public bool ListFiltersActive { get; set; }
            public bool ListFilterFavoritesOnly { get; set; }
            public int ListFilterMaxDevices { get; set; }
            public int ListFilterMinRssi { get; set; } = -120;
        }
    }
}
