using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using SmartTools.Helper.ViewModel;

namespace SmartTools.Helper.FileExplorer
{
    /// <summary>
    /// One directory of a scanned tree, with its direct children. The totals are counted through
    /// the whole subtree.
    /// </summary>
    public class DirectoryExplorerInfo
    {
        public DirectoryExplorerInfo()
        {
            ListOfDirectory = new List<DirectoryExplorerInfo>();
            ListOfFiles = new List<FileExplorerInfo>();
        }

        public string DirectoryName { get; set; }

        /// <summary>
        /// The bytes of every file below this directory.
        /// </summary>
        public long DirectorySize { get; set; }

        public List<DirectoryExplorerInfo> ListOfDirectory { get; set; }

        public List<FileExplorerInfo> ListOfFiles { get; set; }

        #region Subtree totals

        [XmlIgnore]
        public int TotalDirectories
        {
            get { return ListOfDirectory.Count + ListOfDirectory.Sum(d => d.TotalDirectories); }
        }

        [XmlIgnore]
        public int TotalFiles
        {
            get { return ListOfFiles.Count + ListOfDirectory.Sum(d => d.TotalFiles); }
        }

        /// <summary>
        /// Every file of the subtree, in a new list.
        /// </summary>
        [XmlIgnore]
        public List<FileExplorerInfo> GetMeAllFiles
        {
            get
            {
                List<FileExplorerInfo> files = new List<FileExplorerInfo>(ListOfFiles);
                foreach (DirectoryExplorerInfo directory in ListOfDirectory)
                {
                    files.AddRange(directory.GetMeAllFiles);
                }
                return files;
            }
        }

        /// <summary>
        /// One entry per extension of the subtree's files, with their count and size.
        /// Extensions are compared without regard to case.
        /// </summary>
        [XmlIgnore]
        public List<FileExtensionModel> ExtensionsCollectionInfo
        {
            get
            {
                return GetMeAllFiles
                    .GroupBy(f => Path.GetExtension(f.FileName).ToLowerInvariant())
                    .Select(g => new FileExtensionModel
                    {
                        ExtensionName = g.Key,
                        ExtensionCount = g.Count(),
                        ExtensionSize = g.Sum(f => f.FileSize)
                    })
                    .ToList();
            }
        }

        #endregion
    }
}
