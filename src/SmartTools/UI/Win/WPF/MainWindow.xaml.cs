/*
 * Shows how much space a directory tree uses. A scan, a chosen folder or a saved file fills a tree
 * of folders and files with their sizes, and selecting a node shows its counts, size buckets,
 * extensions and a file search. The DirectoryExplorerManager in dirExpMgr does the scanning,
 * saving and loading. This code turns its DirectoryExplorerInfo results into TreeViewItem nodes
 * whose Tag holds the directory, and adds a node's children only when the node is selected.
 * Background work runs on tasks and reaches the controls through the Dispatcher. Status text goes
 * through the static DirectoryExplorerManager.WhatIsHappening, which a loop started in the
 * constructor copies into the info bar, and the window height is animated up when work starts and
 * back down when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using System.IO;
using System.Threading.Tasks;
using System.Threading;

using Xceed.Wpf.Toolkit;


using SmartTools.Helper.Configuration;
using SmartTools.Helper.Compression;
using SmartTools.Helper;
using SmartTools.Helper.IconExtractor.Windows;
using SmartTools.Helper.ViewModel;
using SmartTools.Helper.FileExplorer;
using SmartTools.Helper.Extensions;


namespace SmartTools.UI.Win.WPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Caches file icons: each file node registers its FileExplorerInfo here before
        /// BuildNodeHeader looks up its FileIconName in the icon cache folder.
        /// </summary>
        IconListManager _icoMgr;
        /// <summary>
        /// Null until the first scan or load. StartScan and btnLoad_Click each replace it with a
        /// new manager, btnSave_Click checks it for null, and the root node's Tag comes from the
        /// current instance.
        /// </summary>
        private DirectoryExplorerManager dirExpMgr;
        /// <summary>
        /// Files of the selected folder that the search box filters. ExtensionExtractionTask sets
        /// it on the UI thread, and selecting a node with no Tag resets it to an empty list.
        /// </summary>
        List<FileExplorerInfo> _filesInDirectory;

        public MainWindow()
        {
            // Must run first, because ClearAllWindows reads and writes named controls that
            // InitializeComponent creates from the XAML.
            InitializeComponent();
            _icoMgr = new IconListManager();
            _filesInDirectory = new List<FileExplorerInfo>();
            ClearAllWindows();
            // Starts the loop that mirrors DirectoryExplorerManager.WhatIsHappening into the info
            // bar, so status text elsewhere is set through that static field rather than on the
            // label.
            InfoDisplayTask();
            AnimateWindowCloser();
        }

        #region WindowButtonEventHandler
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left mouse button is down, so this handler must
            // stay wired to a mouse-down event.
            this.DragMove();
        }

        private void OnMinimizeWindow(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void OnMaximizeWindow(object sender, MouseButtonEventArgs e)
        {
            // A minimized window matches neither branch and is left as it is.
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
            }
            else if (this.WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        private void OnCloseWindow(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region MainWindow Buttons
        private void btnScanMyComputer_Click(object sender, RoutedEventArgs e)
        {
            // The window grows before the scan starts, and StartScan's completion schedules the
            // shrink back through WaitAndShutOffTask.
            AnimateWindowOpener();
            try
            {
                // Scans the root of the drive that holds the system directory.
                ClearAllWindows();
                // For a system directory of C:\Windows\system32, GetPathRoot gives C:\, so the
                // whole drive is scanned. Setup errors that StartScan rethrows land in the catch
                // below.
                StartScan(Path.GetPathRoot(Environment.SystemDirectory));
            }
            catch (Exception exc)
            {

                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }

        private void btnFolderSelect_Click(object sender, RoutedEventArgs e)
        {
            AnimateWindowOpener();
            try
            {
                Forms.FolderBrowserDialog fbdBrowser = new Forms.FolderBrowserDialog();
                // The dialog result is not checked. An empty SelectedPath is what marks a cancel
                // when no folder was preselected.
                fbdBrowser.ShowDialog();

                if (fbdBrowser.SelectedPath != "")
                {
                    ClearAllWindows();
                    StartScan(fbdBrowser.SelectedPath);
                }
                else
                {
                    // Undoes the grow animation started above, since no scan will run to trigger
                    // the shrink.
                    AnimateWindowCloser();
                }
            }
            catch (Exception exc)
            {

                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens until a manager exists and its CurrentDirectoryStructCollection
                // has entries.
                if (dirExpMgr != null && dirExpMgr.CurrentDirectoryStructCollection.Count > 0)
                {
                    Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog();
                    saveFileDialog.Title = "Save to a File";
                    saveFileDialog.FileName = dirExpMgr.RootDirectoryInformation.DirectoryName;

                    // The file name is pre-filled with the root directory name, so only the
                    // dialog's result tells a confirmed save from a cancelled one.
                    if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
                    {
                        dirExpMgr.Save(saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception exc)
            {

                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }

        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            AnimateWindowOpener();
            try
            {
                Forms.OpenFileDialog ofdBrowser = new Forms.OpenFileDialog();
                // Filter is a label and a pattern joined by |. Both are built from
                // CompressionHelper.CompressedFileExtension, so only files with that extension are
                // listed.
                ofdBrowser.Filter = "Compressed Smart Tool files (*" + CompressionHelper.CompressedFileExtension + ")|*" + CompressionHelper.CompressedFileExtension;
                ofdBrowser.ShowDialog();

                // Cancel leaves FileName empty. File.Exists also rejects a name that points at
                // nothing.
                if (ofdBrowser.FileName != "" && File.Exists(ofdBrowser.FileName))
                {
                    // The manager is replaced only once a file is chosen, so cancelling keeps the
                    // current scan.
                    dirExpMgr = new DirectoryExplorerManager();
                    ClearAllWindows();
                    // Reading the file and rebuilding the tree continue in the background after
                    // this handler returns.
                    LoadTask(ofdBrowser.FileName);
                }
            }
            catch (Exception exc)
            {

                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }

        private void btnClearCache_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DirectoryInfo folderInfo = new DirectoryInfo(ConfigManager.IconCacheFolder);
                // Empties the folder that BuildNodeHeader reads file icons from.
                FileHelper.Empty(folderInfo);
                Xceed.Wpf.Toolkit.MessageBox.Show("Cache cleared.");
            }
            catch (Exception exc)
            {

                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }

        #endregion

        #region Main Bound Window Thread

        /// <summary>
        /// The following methods are used for binding information with the Mainwindow.
        /// Exceptions are thrown upwards for handling inside mainwindow.
        /// </summary>

        public void StartScan(string path)
        {
            try
            {
                // The tree stays disabled until the completion callback re-enables it, so no node
                // can be selected and expanded while the scan is still running.
                trvDirectoryLister.IsEnabled = false;
                trvDirectoryLister.Items.Clear();

                // A fresh manager is created for each scan, and the root node's Tag points at its
                // RootDirectoryInformation, which the selection handler later expands.
                dirExpMgr = new DirectoryExplorerManager();
                dirExpMgr.DirectorySearchPath = path;

                // The root shows "Searching..." with no icon until the first progress callback
                // rewrites its label.
                TreeViewItem trvParent = DecorateInitialParentTreeNode();
                trvParent.Tag = dirExpMgr.RootDirectoryInformation;
                
                trvDirectoryLister.Items.Add(trvParent);
                trvParent.ExpandSubtree();

                // ExecuteScanStarter takes three callbacks: a background status string,
                // per-directory progress with a top-level flag, and completion with the root's
                // info. Each one uses Dispatcher.Invoke, which blocks the caller until the UI
                // update has run.
                dirExpMgr.ExecuteScanStarter(path, (string backgroundInfo) =>
                {
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        lblBackgrdPrcInfo.Content = backgroundInfo;
                    }), null);

                }, (DirectoryExplorerInfo currentDirInfo, bool topLevel) =>
                {
                    // Both branches do the same thing: they rewrite the root label with the root's
                    // current name and size, so the total shown follows the scan.
                    if (topLevel)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            DecorateParentTreeNode(trvParent, dirExpMgr.RootDirectoryInformation);
                        });
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            DecorateParentTreeNode(trvParent, dirExpMgr.RootDirectoryInformation);
                        });
                    }
                }, (DirectoryExplorerInfo rootDirInfo) =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DirectoryExplorerManager.WhatIsHappening = "Scan Complete";
                        lblBackgrdPrcInfo.Content = "";

                        // Tag is set again so that it refers to whatever RootDirectoryInformation
                        // holds once the scan is done.
                        trvParent.Tag = dirExpMgr.RootDirectoryInformation;
                        // Clears the status text and shrinks the window three seconds later.
                        WaitAndShutOffTask();

                        btnSave.IsEnabled = true;
                        trvDirectoryLister.IsEnabled = true;
                    });
                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public static T Clone<T>(T from)
        {
            // Copies a WPF object by writing it to XAML text and reading that text back. The copy
            // carries only what XamlWriter writes, and the new object is cast back to T.
            string xaml = System.Windows.Markup.XamlWriter.Save(from);
            StringReader stringReader = new StringReader(xaml);
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stringReader);
            object res = System.Windows.Markup.XamlReader.Load(xmlReader);
            return (T)res;
        }

        private TreeViewItem DecorateInitialParentTreeNode()
        {
            TreeViewItem parent = new TreeViewItem();
            // An empty image path makes BuildNodeHeader skip the bitmap, but the Image child is
            // still added.
            parent.Header = BuildNodeHeader("Searching...", "");
            return parent;
        }

        private void DecorateParentTreeNode(TreeViewItem trvParent, DirectoryExplorerInfo drParent)
        {
            try
            {
                // This relies on the header layout built by BuildNodeHeader: child 0 is the icon
                // and child 1 is the label.
                Label lblParentFolderName = (Label)((StackPanel)trvParent.Header).Children[1];
                // Unlike child nodes, the root label puts a space between the name and the size
                // text from GetSizeIndicator.
                lblParentFolderName.Content = drParent.DirectoryName + " " + DirectoryExplorerManager.GetSizeIndicator(drParent.DirectorySize);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void GenerateRecursiveDirectoryTreeNodes(DirectoryExplorerInfo dirInfo, TreeViewItem tv)
        {
            try
            {
                // Builds the whole subtree depth first. Under each parent, all subdirectories come
                // first, each with its full content, and then the parent's files. The recursion is
                // as deep as the folder nesting.
                foreach (var item in dirInfo.ListOfDirectory)
                {
                    var newTreeViewItem = DecorateTreeNode(item);
                    tv.Items.Add(newTreeViewItem);
                    GenerateRecursiveDirectoryTreeNodes(item, newTreeViewItem);
                }

                foreach (var item in dirInfo.ListOfFiles)
                {
                    var newTreeViewItem = DecorateTreeNode(item);
                    tv.Items.Add(newTreeViewItem);
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private TreeViewItem DecorateTreeNode(FileExplorerInfo fExplorer)
        {
            try
            {
                TreeViewItem newTreeViewItem = new TreeViewItem();

                var convertedSizeIndicator = DirectoryExplorerManager.GetSizeIndicator(fExplorer.FileSize);
                // The icon is registered before the header is built, and BuildNodeHeader then
                // looks for FileIconName inside the icon cache folder.
                _icoMgr.AddFileIconCache(fExplorer);
                // Name and size text are joined with no separator. No Tag is set, so selecting a
                // file node loads nothing and clears the search list.
                newTreeViewItem.Header = BuildNodeHeader(fExplorer.FileName + convertedSizeIndicator, fExplorer.FileIconName);
                GC.Collect();
                return newTreeViewItem;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private TreeViewItem DecorateTreeNode(DirectoryExplorerInfo dExplorer)
        {
            try
            {
                TreeViewItem newTreeViewItem = new TreeViewItem();

                var convertedSizeIndicator = DirectoryExplorerManager.GetSizeIndicator(dExplorer.DirectorySize);
                // Every directory gets the same icon. If this combined path is rooted,
                // Path.Combine in BuildNodeHeader returns it unchanged; otherwise it is taken as
                // relative to the icon cache folder.
                newTreeViewItem.Header = BuildNodeHeader(dExplorer.DirectoryName + convertedSizeIndicator, Path.Combine(ConfigManager.IconCustomCollectionFolder, ConfigManager.FolderIconName));
                // The Tag lets the selection handler add this directory's children and show its
                // statistics when it is selected.
                newTreeViewItem.Tag = dExplorer;
                GC.Collect();
                return newTreeViewItem;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private void RePopulateTree()
        {
            try
            {
                // The whole rebuild runs inside one Invoke because LoadTask calls this method from
                // a pool thread.
                this.Dispatcher.Invoke(() =>
                {
                    trvDirectoryLister.Items.Clear();
                    TreeViewItem trvParent = DecorateInitialParentTreeNode();
                    trvParent.Tag = dirExpMgr.RootDirectoryInformation;

                    trvDirectoryLister.Items.Add(trvParent);
                    trvParent.ExpandSubtree();

                    this.UpdateLayout();

                    // Unlike StartScan, the root's direct children are added at once from the
                    // loaded data. Deeper levels still wait for selection.
                    PopulateDelayedLoadTree(trvParent, dirExpMgr.RootDirectoryInformation);

                    DecorateParentTreeNode(trvParent, dirExpMgr.RootDirectoryInformation);

                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private void PopulateDelayedLoadTree(TreeViewItem tvi, DirectoryExplorerInfo direxpl)
        {
            try
            {
                // Adds a single level: child directories, each with a Tag so it can be expanded
                // the same way later, and then files. The selection handler calls this only while
                // the node has no items yet.
                foreach (var item in direxpl.ListOfDirectory)
                {
                    TreeViewItem newTreeViewItem = DecorateTreeNode(item);
                    tvi.Items.Add(newTreeViewItem);
                }

                foreach (var item in direxpl.ListOfFiles)
                {
                    tvi.Items.Add(DecorateTreeNode(item));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private StackPanel BuildNodeHeader(string content, string ImagePath)
        {
            try
            {
                StackPanel sp = new StackPanel();
                Label lbl = new Label();

                sp.Orientation = Orientation.Horizontal;
                lbl.Content = content;
                Image ico = new Image();
                if (ImagePath != "")
                {
                    try
                    {
                        // A relative combined path makes the Uri constructor throw. That and any
                        // other failure while creating the bitmap end in the empty catch, which
                        // leaves the Image with no source and no set size.
                        ico.Source = new BitmapImage(new System.Uri(Path.Combine(ConfigManager.IconCacheFolder, ImagePath)));

                        ico.Width = 16;
                        ico.Height = 16;
                    }
                    catch (Exception)
                    {

                    }
                }

                // The Image is added on every path, so the label is always child 1 of the panel.
                sp.Children.Add(ico);
                sp.Children.Add(lbl);

                return sp;
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        #endregion

        #region Treeview events
        private void trvDirectoryLister_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // NewValue is null when the selection is cleared, for example when the tree's
                // items are removed.
                if (e.NewValue == null)
                    return;
                DirectoryExplorerManager.WhatIsHappening = "Getting Folder Infomration..";
                // Children are added only when a node is selected while it has no items. An empty
                // directory stays without items, so it is repopulated with nothing on each
                // selection.
                if (!((TreeViewItem)e.NewValue).HasItems)
                {
                    // File nodes have a null Tag, and casting null succeeds, so they pass through
                    // here without loading anything.
                    var target = (DirectoryExplorerInfo)((TreeViewItem)e.NewValue).Tag;
                    if (target != null)
                    {
                        DirectoryExplorerManager.WhatIsHappening = "Loading into UI..";
                        PopulateDelayedLoadTree(((TreeViewItem)e.NewValue), target);
                    }
                }
                if (((TreeViewItem)e.NewValue).Tag != null)
                {
                    DirectoryExplorerInfo dirInfo = (DirectoryExplorerInfo)((TreeViewItem)e.NewValue).Tag;
                    DirectoryExplorerManager.WhatIsHappening = "Getting Advanced Information..";
                    lblFolderCount.Content = dirInfo.TotalDirectories.ToString();
                    lblFileCount.Content = dirInfo.TotalFiles.ToString();

                    // The size analysis runs on a pool thread. Its result is written into the
                    // captured model variable, which the first continuation reads once taskA has
                    // finished.
                    InformationHelper infoHelper = new InformationHelper();
                    infoHelper.FilesCollection = dirInfo.GetMeAllFiles;

                    AdvancedFileInfoModel model = new AdvancedFileInfoModel();

                    Task taskA = Task.Factory.StartNew(() =>
                        {
                            model = infoHelper.GetAdvancedFileInfo();
                        });
                    // This continuation and the next are both attached to taskA, not chained to
                    // each other, so their relative order is not fixed by this code. A folder that
                    // is no longer selected, or an analysis that failed, leaves the labels alone.
                    taskA.ContinueWith((antecedent) =>
                        {
                            if (!IsSelectedDirectory(dirInfo))
                                return;
                            if (antecedent.IsFaulted)
                            {
                                // The task's AggregateException wraps the real error, and only its
                                // first inner exception is shown.
                                Xceed.Wpf.Toolkit.MessageBox.Show(antecedent.Exception.InnerException.Message);
                                return;
                            }

                            #region UI Bindings for AdvancedFileInfoModel

                            // Each label shows one size bucket from the model, from over 10 GB
                            // down to under 10 KB.
                            lblGreater10GB.Content = model.FilesGreaterThan10GB;
                            lblGreater5GB.Content = model.FilesGreaterThan5GB;
                            lblGreater3GB.Content = model.FilesGreaterThan3GB;
                            lblGreater1GB.Content = model.FilesGreaterThan1GB;
                            lblGreater500MB.Content = model.FilesGreaterThan500MB;
                            lblGreater250MB.Content = model.FilesGreaterThan250MB;
                            lblGreater100MB.Content = model.FilesGreaterThan100MB;
                            lblGreater50MB.Content = model.FilesGreaterThan50MB;
                            lblGreater10MB.Content = model.FilesGreaterThan10MB;
                            lblGreater5MB.Content = model.FilesGreaterThan5MB;
                            lblGreater1MB.Content = model.FilesGreaterThan1MB;
                            lblGreater500KB.Content = model.FilesGreaterThan500KB;
                            lblGreater100KB.Content = model.FilesGreaterThan100KB;
                            lblGreater10KB.Content = model.FilesGreaterThan10KB;
                            lblLess10KB.Content = model.FilesLessThan10KB;
                            lblLargestFile.Content = model.LargestFileName;
                            lblLargestFilePath.Text = model.LargestFilePath;

                            #endregion
                        }, TaskScheduler.FromCurrentSynchronizationContext());

                    // Runs whether or not the analysis faulted. ExtensionExtractionTask makes its
                    // own check that the folder is still selected.
                    taskA.ContinueWith((antecedent) =>
                        {
                            ExtensionExtractionTask(dirInfo);
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    // A node without a Tag, such as a file, empties the list that the search box
                    // filters. The statistics labels keep their old values.
                    _filesInDirectory = new List<FileExplorerInfo>();
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException anywhere in this handler shows a restart message
                // instead of its own text.
                Xceed.Wpf.Toolkit.MessageBox.Show("Application needs to get restarted please!");
            }
            catch (Exception exc)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }
        #endregion

        #region Background process methods
        private void LoadTask(string FileName)
        {
            // The load runs on a pool thread, so RePopulateTree marshals its tree work to the
            // dispatcher itself; the status strings set here are shown by the info-bar loop rather
            // than written to a control directly. A file that cannot be read is reported here,
            // since nothing observes this task.
            Task t = new Task(() =>
            {
                try
                {
                    DirectoryExplorerManager.WhatIsHappening = "Loading Information";
                    // Fills the manager created in btnLoad_Click from the file, and RePopulateTree
                    // then reads its RootDirectoryInformation.
                    dirExpMgr.Load(FileName);
                    RePopulateTree();
                    DirectoryExplorerManager.WhatIsHappening = "Load Complete";
                }
                catch (Exception exc)
                {
                    DirectoryExplorerManager.WhatIsHappening = "Load Failed";
                    this.Dispatcher.Invoke((Action)(() => Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message)));
                }
                // Runs after both success and failure, so the status clears and the window shrinks
                // three seconds later either way.
                WaitAndShutOffTask();
            });
            t.Start();

        }

        private void ExtensionExtractionTask(DirectoryExplorerInfo dirInfo)
        {
            // If the selection moved on before this continuation ran, the whole extraction is
            // skipped.
            if (!IsSelectedDirectory(dirInfo))
                return;
            // Set on the UI thread before the task starts, so typing is blocked until the new file
            // list is in place.
            txtSearchFiles.IsReadOnly = true;
            Task t = new Task(() =>
                {
                    DirectoryExplorerManager.WhatIsHappening = "Loading Files..";
                    // GetMeAllFiles is read on the pool thread, and the resulting list is handed
                    // to the UI thread as it is.
                    List<FileExplorerInfo> files = dirInfo.GetMeAllFiles;

                    // The Begin* calls queue in order on the dispatcher, so the sort buttons are
                    // disabled first, then the list is bound, then the buttons are enabled again.
                    // The search data and extension list are set on the UI thread, and only while
                    // this folder is still selected.
                    this.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        if (!IsSelectedDirectory(dirInfo))
                            return;
                        _filesInDirectory = files;
                        txtSearchFiles.IsReadOnly = false;
                        btnSortExt_Count.IsEnabled = false;
                        btnSortExt_Name.IsEnabled = false;
                        btnSortExt_Size.IsEnabled = false;
                    });

                    DirectoryExplorerManager.WhatIsHappening = "Loading Extensions..";
                    // OrderBy is deferred, so the ascending sort by ExtensionCount runs when the
                    // bound list enumerates the source on the UI thread, not here.
                    IEnumerable<FileExtensionModel> currentExtentionInfo = dirInfo.ExtensionsCollectionInfo.OrderBy(o => o.ExtensionCount);
                    
                    DirectoryExplorerManager.WhatIsHappening = "Binding Extensions..";
                    this.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        if (!IsSelectedDirectory(dirInfo))
                            return;
                        lstExtension.ItemsSource = currentExtentionInfo;
                        // Clearing the status makes the info-bar loop show an empty bar.
                        DirectoryExplorerManager.WhatIsHappening = "";
                        this.UpdateLayout();
                    });

                    // This step has no selection check, so the sort buttons come back even if
                    // another folder was selected in the meantime.
                    this.Dispatcher.BeginInvoke((Action)delegate()
                        {
                            btnSortExt_Count.IsEnabled = true;
                            btnSortExt_Name.IsEnabled = true;
                            btnSortExt_Size.IsEnabled = true;
                        });

                });
            t.Start();
        }

        /// <summary>
        /// Tells whether dirInfo is still the selected node's directory, so that work for an
        /// older selection that ends late changes nothing.
        /// </summary>
        private bool IsSelectedDirectory(DirectoryExplorerInfo dirInfo)
        {
            // Tag is typed object, so == compares references. With nothing selected the left side
            // is null, and any non-null dirInfo gives false.
            return ((TreeViewItem)trvDirectoryLister.SelectedItem)?.Tag == dirInfo;
        }

        private void InfoDisplayTask()
        {
            Task t = new Task(() =>
                {
                    // The loop has no exit condition. Each pass waits on a synchronous Invoke, so
                    // a status set anywhere appears within one dispatcher round trip.
                    while (true)
                    {
                        this.Dispatcher.Invoke(delegate()
                        {
                            lblInfoBar.Content = DirectoryExplorerManager.WhatIsHappening;
                        });
                    }
                });
            t.Start();
        }

        private void WaitAndShutOffTask()
        {
            Task t = new Task(() =>
                {
                    // Waits three seconds on a pool thread, so the last status stays readable
                    // without blocking the UI.
                    Thread.Sleep(3000);
                    this.Dispatcher.Invoke(delegate()
                    {
                        DirectoryExplorerManager.WhatIsHappening = "";
                        this.UpdateLayout();
                        AnimateWindowCloser();
                    });
                });
            t.Start();
        }

        #endregion




        #region File Search Support
        private void txtSearchFiles_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (trvDirectoryLister.SelectedItem == null)
                    return;

                if (((TreeViewItem)trvDirectoryLister.SelectedItem).Tag == null)
                    return;

                if (!string.IsNullOrEmpty(txtSearchFiles.Text))
                {
                    // A null or empty list leaves the previous results on screen.
                    if (_filesInDirectory != null && _filesInDirectory.Count > 0)
                    {
                        // The filter runs twice: once over all files for the total, and once for
                        // the first 20 shown. Matching is a case-insensitive substring test using
                        // ToLower on both sides; with 45 matches the list shows 20 and the label
                        // ends with Count :45.
                        int tempCount = _filesInDirectory.FindAll(delegate(FileExplorerInfo f)
                        {
                            return f.FileName.ToLower().Contains(txtSearchFiles.Text.ToLower());

                        }).Count;

                        lstSearchResult.ItemsSource = _filesInDirectory.FindAll(f => f.FileName.ToLower().Contains(txtSearchFiles.Text.ToLower())).Take(20).ToList();

                        lblSearchInfo.Content = "Currently displaying max 20, pagination will be used in the coming version. Count :" + tempCount;
                    }
                }
                else
                {
                    // An empty search box clears the result list.
                    lstSearchResult.ItemsSource = null;
                }
            }
            catch (Exception exc)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }
        #endregion

        private void ClearAllWindows()
        {
            // Resets the shared status, empties the extension list, and disables search, save and
            // sorting until a scan or load brings new data. StartScan and RePopulateTree clear the
            // tree's items themselves.
            DirectoryExplorerManager.WhatIsHappening = "";
            trvDirectoryLister.ItemsSource = null;
            lstExtension.ItemsSource = null;
            txtSearchFiles.IsReadOnly = true;
            btnSave.IsEnabled = false;
            btnSortExt_Count.IsEnabled = false;
            btnSortExt_Name.IsEnabled = false;
            btnSortExt_Size.IsEnabled = false;
        }

        private void btnSortExt_Name_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstExtension.ItemsSource != null)
                {
                    // The cast holds because every source assigned to lstExtension in this class
                    // is a sequence of FileExtensionModel or null.
                    IEnumerable<FileExtensionModel> lstSource = (IEnumerable<FileExtensionModel>)lstExtension.ItemsSource;
                    // Each click wraps the current source in a new LINQ query. OrderBy is stable,
                    // so equal names keep their previous relative order.
                    lstExtension.ItemsSource = lstSource.OrderBy(c => c.ExtensionName);
                }

            }
            catch (Exception exc)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }

        }

        private void btnSortExt_Count_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstExtension.ItemsSource != null)
                {
                    IEnumerable<FileExtensionModel> lstSource = (IEnumerable<FileExtensionModel>)lstExtension.ItemsSource;
                    // Largest count first. Equal counts keep the order of the previous sort, since
                    // OrderByDescending is stable.
                    lstExtension.ItemsSource = lstSource.OrderByDescending(c => c.ExtensionCount);
                }

            }
            catch (Exception exc)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }

        private void btnSortExt_Size_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstExtension.ItemsSource != null)
                {
                    IEnumerable<FileExtensionModel> lstSource = (IEnumerable<FileExtensionModel>)lstExtension.ItemsSource;
                    // Largest total size first. Ties keep the previous order, as with the other
                    // sort buttons.
                    lstExtension.ItemsSource = lstSource.OrderByDescending(c => c.ExtensionSize);
                }

            }
            catch (Exception exc)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }
        }

        private void AnimateWindowOpener()
        {
            Task t = new Task(() =>
            {
                bool runner = true;
                bool IsFirstLevel = true;

                // Runs in two phases using the captured flags: grow by 2 per pass until Height
                // reaches 600, then shrink by 3 while it is at least 546. From 400 it climbs to
                // 600 in 100 passes, then steps 600, 597, ..., 546 and stops at 543.
                while (runner)
                {
                    // Each pass is one synchronous Invoke, so the loop reads runner and
                    // IsFirstLevel only after the UI thread has changed them.
                    this.Dispatcher.Invoke(delegate()
                    {
                        if (IsFirstLevel)
                        {
                            if (this.Height < 600)
                            {
                                this.Height = this.Height + 2;
                            }
                            else
                            {
                                IsFirstLevel = false;
                            }
                        }
                        else
                        {
                            if (this.Height >= 546)
                            {
                                this.Height = this.Height - 3;
                            }
                            else
                            {
                                runner = false;
                            }
                        }
                    });
                }
            });
            t.Start();
        }


        private void AnimateWindowCloser()
        {
            Task t = new Task(() =>
            {
                bool runner = true;
                bool IsFirstLevel = true;

                // Mirrors the opener: shrink by 2 while Height is above 400, then grow by 3 while
                // it is at most 450. From 543 it steps down through 401 to 399, then climbs 402,
                // ..., 450 and stops at 453.
                while (runner)
                {
                    this.Dispatcher.Invoke(delegate()
                    {
                        if (IsFirstLevel)
                        {
                            if (this.Height > 400)
                            {
                                this.Height = this.Height - 2;
                            }
                            else
                            {
                                IsFirstLevel = false;
                            }
                        }
                        else
                        {
                            if (this.Height <= 450)
                            {
                                this.Height = this.Height + 3;
                            }
                            else
                            {
                                runner = false;
                            }
                        }
                    });
                }
            });
            t.Start();
        }
    }
}
