using System.IO;
using System.IO.Compression;

namespace SmartTools.Helper.Compression
{
    /// <summary>
    /// Writes and reads the gzip-compressed files that hold a saved scan.
    /// </summary>
    public static class CompressionHelper
    {
        /// <summary>
        /// The extension of a saved scan.
        /// </summary>
        public const string CompressedFileExtension = ".stz";

        /// <summary>
        /// Creates (or overwrites) the file and returns a stream that compresses what is written
        /// to it. Disposing the stream closes the file.
        /// </summary>
        public static Stream CreateCompressedFile(string fileName)
        {
            return new GZipStream(File.Create(fileName), CompressionMode.Compress);
        }

        /// <summary>
        /// Opens the file and returns a stream that decompresses what is read from it. Disposing
        /// the stream closes the file.
        /// </summary>
        public static Stream OpenCompressedFile(string fileName)
        {
            return new GZipStream(File.OpenRead(fileName), CompressionMode.Decompress);
        }
    }
}
