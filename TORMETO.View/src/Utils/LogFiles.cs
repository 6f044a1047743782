using System;
using System.IO;
using Environment = System.Environment;

namespace TORMETO.View.Utils
{
    /// <summary>
    /// Helper class for interacting with log files.
    /// </summary>
    public static class LogFiles
    {
        /// <summary>
        /// Every log file will be rolled over once it reaches 7340032 (7.3) megabytes.
        /// </summary>
        public const long FileSizeLimitBytes = 7340032;

        /// <summary>
        /// The format of the log file once a log event occurs.
        /// </summary>
        public const string LogFormat = "{Timestamp:yyyy-MM-dd HH:mm:ss.fffff}|[{Level}]|{SourceContext}|{Message}{NewLine}{Exception}";

        /// <summary>
        /// Gets the file path that all log files exist under.
        /// </summary>
        public static string FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Deletes old log files that were created earlier than the specified number of days ago.
        /// </summary>
        /// <param name="dayOffset">The number of days to look back for log files. If not provided 5 is used. This must be a negative number.</param>
        public static void DeleteOldLogs(int dayOffset = -5)
        {
            // Zero or a positive offset would put the cutoff at or after now, so every log file
            // would be deleted, including the ones being written.
            if (dayOffset >= 0)
            {
                throw new ArgumentException("Must be a negative number", nameof(dayOffset));
            }

            // Retrieve all log files in the "log" folder. This includes all .log files that are currently
            // being actively written to.
            var logFiles = Directory.EnumerateFiles(FolderPath, "*.log", SearchOption.TopDirectoryOnly);

            // Subtract the number of days passed in (this is a negative number) and delete any files
            // that were created before that time.
            var sinceDate = DateTime.Now.AddDays(dayOffset);
            foreach (var file in logFiles)
            {
                var fileInfo = new FileInfo(file);
                if (fileInfo.CreationTime < sinceDate)
                {
                    // A file still held open by the logger may make this throw, which stops the
                    // loop for the remaining files.
                    File.Delete(file);
                }
            }
        }
    }
}
