namespace SmartTools.Helper.ViewModel
{
    /// <summary>
    /// One extension of a directory tree: how many files carry it and how many bytes they hold.
    /// </summary>
    public class FileExtensionModel
    {
        public string ExtensionName { get; set; }

        public int ExtensionCount { get; set; }

        public long ExtensionSize { get; set; }
    }
}
