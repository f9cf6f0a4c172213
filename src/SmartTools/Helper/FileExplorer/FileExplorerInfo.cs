using System.IO;
using System.Xml.Serialization;

namespace SmartTools.Helper.FileExplorer
{
    /// <summary>
    /// One file of a scanned directory tree.
    /// </summary>
    public class FileExplorerInfo
    {
        /// <summary>
        /// The name of the file with its extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The full path of the file when it was scanned.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The size of the file in bytes.
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// The file name of this file's icon in the icon cache folder: one per extension, such as
        /// txt.png, and one shared by all files with no extension.
        /// </summary>
        [XmlIgnore]
        public string FileIconName
        {
            get
            {
                string extension = Path.GetExtension(FileName).TrimStart('.').ToLowerInvariant();
                return (extension == "" ? "noextension" : extension) + ".png";
            }
        }
    }
}
