/*
 * Builds the per-user folder paths and the registry key where the program keeps its settings, all
 * named from the application's company and product names.
 */
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace WedgeShots
{
    class MyAppSettings
    {
        public static string GetUserAppDataPath()
        {
            // Application.UserAppDataPath ends in a version folder; taking its parent gives one
            // location shared by every version.
            return Directory.GetParent(Application.UserAppDataPath).ToString();
        }

        public static string GetUserAppDataPathCombineFileName(string filename)
        {
            return (
                Path.Combine(
                    Directory.GetParent(Application.UserAppDataPath).FullName,
                    filename
                )
            );
        }

        public static string GetSettingPath()
        {
            return (
                Path.Combine(
                    System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData
                    ),
                    Application.CompanyName + @"\" + Application.ProductName
                )
            );
        }

        /// <summary>
        /// Gives the same folder as GetSettingPath plus a trailing separator, for callers that
        /// append a file name by plain string concatenation.
        /// </summary>
        public static string GetSettingPathWithSlash()
        {
            return (
                Path.Combine(
                    System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData
                    ),
                    Application.CompanyName + @"\" + Application.ProductName + @"\"
                )
            );
        }

        public static string GetSettingPathCombineFileName(string filename)
        {
            return (
                Path.Combine (
                    GetSettingPath(),
                    filename
                )
            );
        }

        public static RegistryKey GetSettingRegistry()
        {
            // CreateSubKey opens the key with write access, creating it when absent; the caller
            // owns the returned key and should dispose it.
            return Registry.CurrentUser.CreateSubKey(@"Software\" + Application.CompanyName + @"\" + Application.ProductName);
        }
    }
}
