using System;
using System.Diagnostics;
using System.IO;

namespace WedgeShots
{
    /// <summary>
    /// Appends Trace output, each line stamped with date and time, to log.txt in the settings folder.
    /// </summary>
    class MyLogListener : TraceListener
    {
        private static readonly object lockObject = new object();

        public static void Init()
        {
            Directory.CreateDirectory(MyAppSettings.GetSettingPath());
            Trace.Listeners.Add(new MyLogListener());
        }

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            lock (lockObject)
            {
                File.AppendAllText(MyAppSettings.GetSettingPathCombineFileName("log.txt"),
                    DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + message + Environment.NewLine);
            }
        }
    }
}
