/*
 * Writes timestamped lines to one text log file per session. Open creates the file and sets the
 * level, and Log writes a message only when its level is at or below that level. Log and Close do
 * nothing while no file is open. Open does nothing while a file is already open, so its level
 * argument is then ignored.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Logging levels
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Log compares levels numerically, so this order is what makes Brief (0) the least
        /// detailed and Debug (2) the most.
        /// </summary>
        Brief,
        Verbose,
        Debug
    }

    /// <summary>
    ///  Provide simple logging methods.
	/// </summary>
    public class Logger
    {
        private static string s_LogDir;
        private static string s_LogName;
        private static StreamWriter s_LogFile = null;
        private static LogLevel s_Level;

		//
		// Constructor
		//

        private Logger()
        {
        }

		//
		// Read-only properties
		//

        public static LogLevel Level
        {
            get { return s_Level; }
        }

		//
		// Public methods
		//

        public static void Open(LogLevel level) 
		{
            if (s_LogFile == null)
            {
                s_Level = level;
                s_LogDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                    + "\\ACP Astronomy\\VOEvent Receiver Logs\\";

                if (!Directory.Exists(s_LogDir))
                {
                    Directory.CreateDirectory(s_LogDir);
                }

                // The UTC start time makes up the file name, so each Open after a Close starts a
                // new file unless two happen within the same second.
                s_LogName = s_LogDir + DateTime.UtcNow.ToString("yyyyMMdd@HHmmss", DateTimeFormatInfo.InvariantInfo) + ".txt";

                s_LogFile = File.CreateText(s_LogName);
                // AutoFlush sends each line to disk as it is written, so the log stays complete
                // even if Close is never called.
                s_LogFile.AutoFlush = true;

                s_LogFile.WriteLine("Log opened at "+DateTime.UtcNow.ToString("ddd, MMM dd yyyy HH:mm:ss UTC", DateTimeFormatInfo.InvariantInfo)+" (actual time)");
                Version ver = Assembly.GetExecutingAssembly().GetName().Version;
                s_LogFile.WriteLine("VOEvent Receiver version {0}.{1}.{2}", ver.Major, ver.Minor, ver.Build);

            }
        }

        public static void Close()
        {
            if (s_LogFile != null)
            {
                s_LogFile.WriteLine("Log closed at "+DateTime.UtcNow.ToString("ddd, MMM dd yyyy HH:mm:ss UTC", DateTimeFormatInfo.InvariantInfo)+" (actual time)");
                s_LogFile.Close();
                s_LogFile = null;
            }
        }

        public static void Log(string Message, LogLevel Level)
        {
            // With the level set to Verbose (1), Brief and Verbose messages are written and Debug
            // (2) messages are dropped.
            if (Level <= s_Level && s_LogFile != null)
            {
                s_LogFile.WriteLine(DateTime.UtcNow.ToString("dd-MMM-yyyy HH:mm:ss.f") + ": " + Message);
            }
        }

    }
}
