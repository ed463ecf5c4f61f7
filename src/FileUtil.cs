using System.Collections.Generic;
using System.IO;

namespace WedgeShots
{
    class FileUtil
    {
        /// <summary>
        /// Deletes each listed file that exists. With removeEmptyFolder, a folder the deletions
        /// leave empty, such as a dated picture folder, is removed too.
        /// </summary>
        public static void DeleteFile(IEnumerable<string> files, bool removeEmptyFolder)
        {
            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    continue;
                }
                File.Delete(file);

                string folder = Path.GetDirectoryName(file);
                if (removeEmptyFolder && Directory.GetFileSystemEntries(folder).Length == 0)
                {
                    Directory.Delete(folder);
                }
            }
        }
    }
}
