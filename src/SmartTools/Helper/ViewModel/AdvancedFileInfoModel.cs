namespace SmartTools.Helper.ViewModel
{
    /// <summary>
    /// The size bands of a set of files, each counting the files larger than its size, and the
    /// largest file of the set.
    /// </summary>
    public class AdvancedFileInfoModel
    {
        public int FilesGreaterThan10GB { get; set; }

        public int FilesGreaterThan5GB { get; set; }

        public int FilesGreaterThan3GB { get; set; }

        public int FilesGreaterThan1GB { get; set; }

        public int FilesGreaterThan500MB { get; set; }

        public int FilesGreaterThan250MB { get; set; }

        public int FilesGreaterThan100MB { get; set; }

        public int FilesGreaterThan50MB { get; set; }

        public int FilesGreaterThan10MB { get; set; }

        public int FilesGreaterThan5MB { get; set; }

        public int FilesGreaterThan1MB { get; set; }

        public int FilesGreaterThan500KB { get; set; }

        public int FilesGreaterThan100KB { get; set; }

        public int FilesGreaterThan10KB { get; set; }

        public int FilesLessThan10KB { get; set; }

        public string LargestFileName { get; set; }

        public string LargestFilePath { get; set; }
    }
}
