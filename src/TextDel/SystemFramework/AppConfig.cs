using System;
using System.IO;

namespace App.SystemFramework
{
    /// <summary>
    /// AppLog writes AppLog.txt straight into MainPath, so changing it moves the log.
    /// </summary>
    public class AppConfig
    {
        //the calling program may set it; until then, the folder the program runs from
        public static string MainPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    }
}
