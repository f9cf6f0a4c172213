using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using SmartTools.Helper.Configuration;
using SmartTools.Helper.FileExplorer;

namespace SmartTools.Helper.IconExtractor.Windows
{
    /// <summary>
    /// Keeps the icon cache folder filled with the icons of the files shown. Windows only.
    /// </summary>
    public class IconListManager
    {
        /// <summary>
        /// Saves the file's associated icon as PNG under its FileIconName, unless the cache folder
        /// already holds one. A file no longer on disk gets no icon.
        /// </summary>
        public void AddFileIconCache(FileExplorerInfo fileInfo)
        {
            string iconPath = Path.Combine(ConfigManager.IconCacheFolder, fileInfo.FileIconName);
            if (File.Exists(iconPath) || !File.Exists(fileInfo.FilePath))
                return;

            using (Icon icon = Icon.ExtractAssociatedIcon(fileInfo.FilePath))
            {
                if (icon == null)
                    return;

                using (Bitmap bitmap = icon.ToBitmap())
                {
                    bitmap.Save(iconPath, ImageFormat.Png);
                }
            }
        }
    }
}
