using System.Collections.Generic;

using SmartTools.Helper.FileExplorer;
using SmartTools.Helper.ViewModel;

namespace SmartTools.Helper
{
    /// <summary>
    /// Counts a set of files into size bands and finds the largest of them.
    /// </summary>
    public class InformationHelper
    {
        private const long KB = 1024;
        private const long MB = 1024 * KB;
        private const long GB = 1024 * MB;

        public List<FileExplorerInfo> FilesCollection { get; set; }

        /// <summary>
        /// Each band counts the files larger than its size; FilesLessThan10KB counts those smaller
        /// than 10 KB. The largest file's name and path are empty when there are no files.
        /// </summary>
        public AdvancedFileInfoModel GetAdvancedFileInfo()
        {
            AdvancedFileInfoModel model = new AdvancedFileInfoModel();
            FileExplorerInfo largest = null;

            foreach (FileExplorerInfo file in FilesCollection)
            {
                long size = file.FileSize;
                if (size > 10 * GB) model.FilesGreaterThan10GB++;
                if (size > 5 * GB) model.FilesGreaterThan5GB++;
                if (size > 3 * GB) model.FilesGreaterThan3GB++;
                if (size > GB) model.FilesGreaterThan1GB++;
                if (size > 500 * MB) model.FilesGreaterThan500MB++;
                if (size > 250 * MB) model.FilesGreaterThan250MB++;
                if (size > 100 * MB) model.FilesGreaterThan100MB++;
                if (size > 50 * MB) model.FilesGreaterThan50MB++;
                if (size > 10 * MB) model.FilesGreaterThan10MB++;
                if (size > 5 * MB) model.FilesGreaterThan5MB++;
                if (size > MB) model.FilesGreaterThan1MB++;
                if (size > 500 * KB) model.FilesGreaterThan500KB++;
                if (size > 100 * KB) model.FilesGreaterThan100KB++;
                if (size > 10 * KB) model.FilesGreaterThan10KB++;
                if (size < 10 * KB) model.FilesLessThan10KB++;

                if (largest == null || size > largest.FileSize)
                {
                    largest = file;
                }
            }

            model.LargestFileName = largest == null ? "" : largest.FileName;
            model.LargestFilePath = largest == null ? "" : largest.FilePath;
            return model;
        }
    }
}
