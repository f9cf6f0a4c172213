using System;
using System.IO;

namespace SmartTools.Helper.Configuration
{
    /// <summary>
    /// Where the program keeps its icons. Both folders are absolute paths.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// The file name of the folder icon in IconCustomCollectionFolder.
        /// </summary>
        public const string FolderIconName = "folder.png";

        /// <summary>
        /// The writable folder of cached file icons, made when it is missing.
        /// </summary>
        public static string IconCacheFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmartTools", "IconCache");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>
        /// The folder of the icons that ship with the program, beside its executable.
        /// </summary>
        public static string IconCustomCollectionFolder
        {
            get
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Icons");
            }
        }
    }
}
