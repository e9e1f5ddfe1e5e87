/*
 * Appends a timestamped line to AppLog.txt under AppConfig.MainPath, creating the file if it is
 * absent.
 */
using System;
using System.IO;

namespace App.SystemFramework
{
    public class AppLog
    {
        public static void WriteError(string message)
        {
            File.AppendAllText(Path.Combine(AppConfig.MainPath, "AppLog.txt"), DateTime.Now.ToString() + " " + message + Environment.NewLine);
        }
    }
}
