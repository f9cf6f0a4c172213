using System.IO;

namespace SmartTools.Helper.Extensions
{
    /// <summary>
    /// Extension methods on files and folders.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Deletes every file and folder inside the directory and keeps the directory itself.
        /// </summary>
        public static void Empty(this DirectoryInfo directory)
        {
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                subDirectory.Delete(true);
            }
        }
    }
}
