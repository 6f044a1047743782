/*
 * Starts App Center analytics and crash reporting and attaches the newest log file to crash
 * reports. InitializeAppCenter first registers an attachment callback and a sent-report handler,
 * then starts the SDK. The callback copies the most recently written .log file to a temporary file
 * and reads it. The handler deletes that temporary file once a report is sent. The instance is a
 * lazily created singleton guarded by a double-checked lock, and SetAnalyticsPreference switches
 * crash and analytics collection together.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using TORMETO.Shared.Exceptions;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Utils;

namespace TORMETO.View.Services.Managers
{
    public class AnalyticsManager
    {
        private const string CRASHREPORT_ATTACHMENT_FILENAME = "CrashReport.txt";
        private const string CRASHREPORT_ATTACHMENT_CONTENT_TYPE = "string";
        private const string APP_CENTER_ID_IOS = "YOUR_APP_CENTER_IOS_APP_SECRET";
        private const string APP_CENTER_ID_ANDROID = "YOUR_APP_CENTER_ANDROID_APP_SECRET";
        private static AnalyticsManager _instance;
        private static object _syncLock = new object();

        /// <summary>
        /// Fetched from the provider on each access rather than stored in a field.
        /// </summary>
        private ILog Log => LogProvider.For<AnalyticsManager>();
        public static AnalyticsManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that waited on the lock from creating a second instance.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new AnalyticsManager();
                        }
                    }
                }
                return _instance;
            }
        }

        private AnalyticsManager()
        {
        }

        public void InitializeAppCenter()
        {
            // The copy sits in the log folder and matches *.log, so it is itself among the files
            // GetLatestLogs sorts.
            var tempLogPath = Path.Combine(LogFiles.FolderPath, "tempLog.log");
            Crashes.GetErrorAttachments = (ErrorReport report) =>
            {
                ErrorAttachmentLog[] attachments = null;
                // Any failure while copying or reading is logged with the temp path, and the
                // callback returns null attachments instead of letting the exception escape.
                try
                {
                    var logString = GetLatestLogs(tempLogPath);
                    attachments = new ErrorAttachmentLog[]
                    {
                        ErrorAttachmentLog.AttachmentWithBinary(Encoding.UTF8.GetBytes(logString),
                            CRASHREPORT_ATTACHMENT_FILENAME, CRASHREPORT_ATTACHMENT_CONTENT_TYPE)
                    };
                }
                catch (Exception ex)
                {
                    Log.ErrorException(ex.Message, new AppCenterCrashAttachmentException(ex) { FilePath = tempLogPath });
                }
                return attachments;
            };

            // Runs for each sent report, so the copy lasts only until the report is uploaded; the
            // existence check avoids an exception when no copy was made.
            Crashes.SentErrorReport += (sender, e) =>
            {
                // Delete the temp log
                if (File.Exists(tempLogPath))
                {
                    File.Delete(tempLogPath);
                }
            };

            // Crashes is started after the attachment callback and the sent handler are registered,
            // as the reports pending from a crash in the last session are processed at start.
            AppCenter.Start($"ios={APP_CENTER_ID_IOS};android={APP_CENTER_ID_ANDROID};", typeof(Analytics), typeof(Crashes));
        }

        /// <summary>
        /// Returns the full text of the .log file with the latest write time, read through a copy
        /// at tempLogPath, or an empty string when the folder has no .log files.
        /// </summary>
        private string GetLatestLogs(string tempLogPath)
        {
            string logString = string.Empty;

            var directory = new DirectoryInfo(LogFiles.FolderPath);

            var orderedLogFilesByDate = directory.GetFiles("*.log")
                .OrderByDescending(f => f.LastWriteTime)
                .ToList();

            if (orderedLogFilesByDate.Any())
            {
                // Copy the file so that the Log service doesn't have to release its file handle.
                // Otherwise it would cause deadlocking.
                File.Copy(orderedLogFilesByDate.First().ToString(), tempLogPath, true);

                using (StreamReader reader = new StreamReader(tempLogPath))
                {
                    logString = reader.ReadToEnd();
                }
            }

            return logString;
        }

        /// <summary>
        /// Crashes is switched before Analytics; if the first await throws, Analytics keeps its
        /// previous setting.
        /// </summary>
        public async Task SetAnalyticsPreference(bool preference)
        {
            await Crashes.SetEnabledAsync(preference);
            await Analytics.SetEnabledAsync(preference);
        }
    }
}
