// Stand-in for App Center Crashes (Microsoft.AppCenter.Crashes): records nothing and sends nothing anywhere, so no
// report is ever built or sent.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public static class Crashes
    {
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static event EventHandler SentErrorReport;

        public static Task SetEnabledAsync(bool enabled)
        {
            return Task.CompletedTask;
        }

        public static void TrackError(Exception exception)
        {
        }
    }

    public class ErrorReport
    {
    }

    public class ErrorAttachmentLog
    {
        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType)
        {
            return new ErrorAttachmentLog();
        }
    }
}
