// Stand-in for App Center (Microsoft.AppCenter): a plain stand-in that starts nothing and sends nothing anywhere.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
