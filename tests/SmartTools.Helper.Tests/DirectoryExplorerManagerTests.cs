using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using SmartTools.Helper.FileExplorer;

namespace SmartTools.Helper.Tests
{
    /// <summary>
    /// Scans, extensions, save and load on a small tree in a temp folder:
    /// a.txt (10), B.TXT (20), sub1/c.log (30), sub1/deep/d (40), sub2/ and a link back to the root.
    /// </summary>
    public class DirectoryExplorerManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder under the temp path, so tests never see each
        /// other's files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "SmartToolsTests", Guid.NewGuid().ToString("N"));

        public DirectoryExplorerManagerTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub1", "deep"));
            Directory.CreateDirectory(Path.Combine(root, "sub2"));
            File.WriteAllBytes(Path.Combine(root, "a.txt"), new byte[10]);
            File.WriteAllBytes(Path.Combine(root, "B.TXT"), new byte[20]);
            File.WriteAllBytes(Path.Combine(root, "sub1", "c.log"), new byte[30]);
            File.WriteAllBytes(Path.Combine(root, "sub1", "deep", "d"), new byte[40]);
            // The link points back at the root, making a cycle. The totals below (3 directories,
            // 100 bytes) show the scan does not follow it.
            Directory.CreateSymbolicLink(Path.Combine(root, "link"), root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Scans the path and waits for the completion callback, which must come once with the
        /// manager's own root.
        /// </summary>
        private static DirectoryExplorerInfo Scan(DirectoryExplorerManager manager, string path, Action<string> backgroundInfo, Action<DirectoryExplorerInfo, bool> directoryScanned)
        {
            List<DirectoryExplorerInfo> completed = new List<DirectoryExplorerInfo>();
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                manager.ExecuteScanStarter(path, backgroundInfo, directoryScanned, rootInfo =>
                {
                    completed.Add(rootInfo);
                    done.Set();
                });
                // The 30-second bound makes a hung scan fail the test instead of blocking it.
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            // The completion callback must fire exactly once and hand back the manager's own root
            // object.
            Assert.Same(manager.RootDirectoryInformation, Assert.Single(completed));
            return completed[0];
        }

        private DirectoryExplorerManager Scan()
        {
            DirectoryExplorerManager manager = new DirectoryExplorerManager();
            Scan(manager, root, progress => { }, (directory, topLevel) => { });
            return manager;
        }

        [Fact]
        public void ScanFillsTheRootInPlaceAndReportsEachDirectory()
        {
            DirectoryExplorerManager manager = new DirectoryExplorerManager();
            DirectoryExplorerInfo rootInfo = manager.RootDirectoryInformation;
            List<string> progress = new List<string>();
            List<long> rootSizes = new List<long>();
            Dictionary<string, bool> topLevelByName = new Dictionary<string, bool>();

            // The scan fills the root object the manager already held rather than replacing it.
            Assert.Same(rootInfo, Scan(manager, root, progress.Add, (directory, topLevel) =>
            {
                topLevelByName[directory.DirectoryName] = topLevel;
                // The root size is sampled at every directory callback, so it shows whether
                // callbacks arrive while sizes are still growing.
                rootSizes.Add(rootInfo.DirectorySize);
            }));

            Assert.Same(rootInfo, Assert.Single(manager.CurrentDirectoryStructCollection));
            Assert.Contains(Path.Combine(root, "sub1", "deep"), progress);
            // At least one callback saw a partial total, so directories are reported during the
            // scan, not after it.
            Assert.Contains(rootSizes, size => size < 100);
            Assert.Equal(Path.GetFileName(root), rootInfo.DirectoryName);
            // 10 + 20 + 30 + 40 = 100.
            Assert.Equal(100, rootInfo.DirectorySize);
            Assert.Equal(4, rootInfo.TotalFiles);
            // sub1, sub2 and sub1/deep. The link is not counted.
            Assert.Equal(3, rootInfo.TotalDirectories);
            Assert.Equal(new[] { "sub1", "sub2" }, rootInfo.ListOfDirectory.Select(d => d.DirectoryName).OrderBy(n => n));
            // Ordinal order puts "B.TXT" before "a.txt" because uppercase letters sort before
            // lowercase.
            Assert.Equal(new[] { "B.TXT", "a.txt" }, rootInfo.ListOfFiles.Select(f => f.FileName).OrderBy(n => n, StringComparer.Ordinal));
            // sub1 includes its nested folder: 30 (c.log) + 40 (deep/d) = 70.
            Assert.Equal(70, rootInfo.ListOfDirectory.Single(d => d.DirectoryName == "sub1").DirectorySize);
            // Only direct children of the root are flagged top-level.
            Assert.Equal(new Dictionary<string, bool> { { "sub1", true }, { "sub2", true }, { "deep", false } }, topLevelByName);
            // GetMeAllFiles reaches nested files and keeps their full paths.
            Assert.Equal(Path.Combine(root, "sub1", "deep", "d"), rootInfo.GetMeAllFiles.Single(f => f.FileName == "d").FilePath);
        }

        [Fact]
        public void ScanOfAFolderThatCannotBeReadStillCompletes()
        {
            // A path that does not exist still produces exactly one completion, with an empty
            // root.
            DirectoryExplorerInfo rootInfo = Scan(new DirectoryExplorerManager(), Path.Combine(root, "missing"), progress => { }, (directory, topLevel) => { });

            Assert.Equal(0, rootInfo.DirectorySize);
            Assert.Empty(rootInfo.ListOfDirectory);
        }

        [Fact]
        public void ExtensionsGroupTheSubtreeIgnoringCase()
        {
            DirectoryExplorerInfo rootInfo = Scan().RootDirectoryInformation;

            var extensions = rootInfo.ExtensionsCollectionInfo.OrderBy(e => e.ExtensionName).Select(e => (e.ExtensionName, e.ExtensionCount, e.ExtensionSize));

            // a.txt and B.TXT merge into ".txt" (10 + 20 = 30). The extensionless "d" groups under
            // "".
            Assert.Equal(new[] { ("", 1, 40L), (".log", 1, 30L), (".txt", 2, 30L) }, extensions);
            // The icon name comes from the lower-cased extension without its dot.
            Assert.Equal("txt.png", rootInfo.ListOfFiles.Single(f => f.FileName == "B.TXT").FileIconName);
        }

        [Fact]
        public void SaveAddsTheExtensionAndLoadBringsTheTreeBack()
        {
            DirectoryExplorerManager manager = Scan();
            string fileName = Path.Combine(root, "saved");

            // Save is given a name without an extension and appends ".stz".
            manager.Save(fileName);
            DirectoryExplorerManager loaded = new DirectoryExplorerManager();
            loaded.Load(fileName + ".stz");

            DirectoryExplorerInfo rootInfo = loaded.RootDirectoryInformation;
            Assert.Same(rootInfo, Assert.Single(loaded.CurrentDirectoryStructCollection));
            Assert.Equal(manager.RootDirectoryInformation.DirectoryName, rootInfo.DirectoryName);
            Assert.Equal(100, rootInfo.DirectorySize);
            Assert.Equal(3, rootInfo.TotalDirectories);
            Assert.Equal(70, rootInfo.ListOfDirectory.Single(d => d.DirectoryName == "sub1").DirectorySize);
            FileExplorerInfo file = rootInfo.GetMeAllFiles.Single(f => f.FileName == "c.log");
            Assert.Equal(30, file.FileSize);
            // File paths survive the round trip unchanged.
            Assert.Equal(Path.Combine(root, "sub1", "c.log"), file.FilePath);
        }

        [Fact]
        public void GetSizeIndicatorStepsBy1024()
        {
            // Invariant culture fixes the decimal separator as "." for the expected strings.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            Assert.Equal(" (1023 bytes)", DirectoryExplorerManager.GetSizeIndicator(1023));
            // 1536 / 1024 = 1.5.
            Assert.Equal(" (1.5 KB)", DirectoryExplorerManager.GetSizeIndicator(1536));
            Assert.Equal(" (1 MB)", DirectoryExplorerManager.GetSizeIndicator(1L << 20));
            Assert.Equal(" (2 GB)", DirectoryExplorerManager.GetSizeIndicator(2L << 30));
            // TB is the largest unit, so 2^50 bytes shows as 1024 TB.
            Assert.Equal(" (1024 TB)", DirectoryExplorerManager.GetSizeIndicator(1L << 50));
        }
    }
}
