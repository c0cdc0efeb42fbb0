// Stand-in for Microsoft.AppCenter, Analytics and Crashes: what would be reported is written to the console.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
            => Console.WriteLine("[appcenter] started: " + string.Join(", ", services.Select(s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception) => Console.WriteLine("[appcenter] error: " + exception);
    }
}
