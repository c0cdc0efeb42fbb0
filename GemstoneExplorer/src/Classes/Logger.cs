/*
 * Writes a debug line prefixed with the sender's type name (empty for a null sender) and reports
 * caught exceptions to App Center Crashes as handled errors.
 */
using System;
using System.Diagnostics;
using Microsoft.AppCenter.Crashes;

namespace GemstoneExplorer.Classes
{
    public static class Logger
    {
        public static void WriteLog(object sender, string text)
        {
            Debug.WriteLine($"{sender?.GetType().Name}: {text}");
        }

        /// <summary>Reports a caught exception as a crash report.</summary>
        public static void TraceCrash(Exception exception)
        {
            Crashes.TrackError(exception);
        }
    }
}
