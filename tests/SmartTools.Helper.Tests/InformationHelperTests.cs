using System.Collections.Generic;
using System.Linq;

using SmartTools.Helper.FileExplorer;
using SmartTools.Helper.ViewModel;

namespace SmartTools.Helper.Tests
{
    public class InformationHelperTests
    {
        private const long KB = 1024;

        private static AdvancedFileInfoModel Advanced(params long[] sizes)
        {
            InformationHelper helper = new InformationHelper();
            helper.FilesCollection = sizes.Select((size, i) => new FileExplorerInfo { FileName = "f" + i, FilePath = "/p/f" + i, FileSize = size }).ToList();
            return helper.GetAdvancedFileInfo();
        }

        [Fact]
        public void BandsCountFilesLargerThanTheirSize()
        {
            // Bands are cumulative and strict. Exactly 10 KB falls in neither the under-10 KB nor
            // the over-10 KB band, and exactly 10 GB counts as over 5 GB but not over 10 GB.
            AdvancedFileInfoModel model = Advanced(10 * KB - 1, 10 * KB, 10 * KB + 1, 1024 * KB + 1, 10L * 1024 * 1024 * KB + 1, 10L * 1024 * 1024 * KB);

            Assert.Equal(1, model.FilesLessThan10KB);
            Assert.Equal(4, model.FilesGreaterThan10KB);
            Assert.Equal(3, model.FilesGreaterThan1MB);
            Assert.Equal(2, model.FilesGreaterThan5GB);
            Assert.Equal(1, model.FilesGreaterThan10GB);
            // f4 (10 GB + 1) is the largest file.
            Assert.Equal("f4", model.LargestFileName);
            Assert.Equal("/p/f4", model.LargestFilePath);
        }

        [Fact]
        public void NoFilesGiveZeroBandsAndNoLargestFile()
        {
            // With no files, every count is zero and the largest name and path are empty strings
            // rather than null.
            AdvancedFileInfoModel model = Advanced();

            Assert.Equal(0, model.FilesLessThan10KB);
            Assert.Equal(0, model.FilesGreaterThan10KB);
            Assert.Equal("", model.LargestFileName);
            Assert.Equal("", model.LargestFilePath);
        }
    }
}
