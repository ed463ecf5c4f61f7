/*
 * Reads and writes string values in config.ini, kept in the per-user settings folder, through the
 * Windows profile API, using one shared instance. Instance builds the file path from MyAppSettings
 * on first access and creates the folder, so later calls need no path.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace WedgeShots
{
    class IniFile
    {
        public const String SCANNER_CONFIG = "SCANNER_CONFIG";
        public const String DATA_CONFIG    = "DATA_CONFIG";

        const String INI_FILE_NAME = "config.ini";
        static IniFile _instance;
        string filePath;

        public static IniFile Instance
        {
            get
            {
                if(_instance == null)
                {
                    // File.Exists is false for a folder, so this branch runs on first access;
                    // CreateDirectory does nothing when the folder already exists.
                    if(!File.Exists(MyAppSettings.GetSettingPath()))
                    {
                        Directory.CreateDirectory(MyAppSettings.GetSettingPath());
                    }

                    _instance = new IniFile(MyAppSettings.GetSettingPathCombineFileName(INI_FILE_NAME));
                }

                return _instance;
            }
        }

        private IniFile(string filePath)
        {
            this.filePath = filePath;
        }

        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(String lpApplicationName, String lpKeyName, String lpDefault, StringBuilder lpReturnedstring, int nSize, String lpFileName);  

        [DllImport("kernel32.dll")]  
        private static extern int WritePrivateProfileString(String lpApplicationName, String lpKeyName, String lpstring, String lpFileName);   
        
        public string iniRead(string application, string key, string defaultStr)
        {
            // The buffer holds 255 characters, so longer values come back cut short; a missing key
            // or file yields defaultStr.
            StringBuilder retVal = new StringBuilder(255);

            GetPrivateProfileString(application, key, defaultStr, retVal, 255, filePath);

            return retVal.ToString();
        }

        public void iniWrite(string application, string key, string data)
        {
            // The value is wrapped in double quotes, which GetPrivateProfileString removes again
            // when the value is read back.
            WritePrivateProfileString(application, key, "\"" + data + "\"", filePath);
        }
    }
}
