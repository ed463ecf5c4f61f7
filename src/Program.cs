/*
 * Starts the application only when no other copy holds the named mutex, prepares the per-user
 * settings folder and its database, then runs MainMenu until it closes. A second copy finds the
 * mutex taken and exits at once without any message.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace WedgeShots
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            const string APP_NAME = "WedgeShots";

            bool createdNew = false;
            using (Mutex hMutex = new Mutex(false, APP_NAME))
            {
                try
                {
                    try
                    {
                        // A zero timeout tests for ownership without waiting, so a second copy
                        // does not block.
                        createdNew = hMutex.WaitOne(0, false);
                    }
                    catch (AbandonedMutexException)
                    {
                        // 放棄されていても処理を続行
                        createdNew = true;
                    }

                    if (createdNew)
                    {
                        // As in IniFile, File.Exists is false for a folder, and CreateDirectory is
                        // harmless when the folder already exists.
                        if(!File.Exists(MyAppSettings.GetSettingPath()))
                        {
                            Directory.CreateDirectory(MyAppSettings.GetSettingPath());
                        }

                        // First run only: the template database is copied from the program's
                        // folder, whatever the working directory.
                        if(!File.Exists(MyAppSettings.GetSettingPath() + "/wedge_shots.db"))
                        {
                            // File.Copy throws when the template is absent, and only a finally
                            // block surrounds it, so startup ends with that exception.
                            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wedge_shots.db"), MyAppSettings.GetSettingPath() + "/wedge_shots.db");
                        }

                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new MainMenu());
                    }
                }
                finally
                {
                    // Only the owner releases the mutex, because ReleaseMutex on a mutex this
                    // thread does not own throws.
                    if (createdNew)
                    {
                        hMutex.ReleaseMutex();
                    }
                }
            }
        }
    }
}
