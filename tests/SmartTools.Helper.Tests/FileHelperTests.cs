using System;
using System.IO;

using SmartTools.Helper.Extensions;

namespace SmartTools.Helper.Tests
{
    public class FileHelperTests
    {
        [Fact]
        public void EmptyDeletesEverythingInsideAndKeepsTheFolder()
        {
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SmartToolsTests", Guid.NewGuid().ToString("N")));
            File.WriteAllText(Path.Combine(folder.FullName, "a.png"), "a");
            Directory.CreateDirectory(Path.Combine(folder.FullName, "sub", "deeper"));
            File.WriteAllText(Path.Combine(folder.FullName, "sub", "b.png"), "b");

            // Empty removes nested files and folders at every depth but leaves the folder itself.
            folder.Empty();

            Assert.True(folder.Exists);
            Assert.Empty(folder.GetFileSystemInfos());
            // A non-recursive Delete only succeeds on an empty folder, so this also confirms Empty
            // cleared it.
            folder.Delete();
        }
    }
}
