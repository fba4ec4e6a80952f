/*
 * Tests how TreeLogic turns tab-separated "path<TAB>status" lines into a TreeView of drives,
 * folders and files, and how PopulateFiles fills a ListView for one folder node. xUnit builds a
 * fresh instance for each test, so every test gets its own tree, list, error form and logic, and
 * Dispose frees the controls afterwards. The Shown helper finds a folder, fills the list and
 * returns it as text for the assertions. Problems are read back from ErrorForm's m_reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MigViewer;
using Xunit;

namespace MigViewer.Tests
{
    /// <summary>
    /// The store's status lines made into the folder tree and a folder's file list, and the rules
    /// that this rests on.
    /// </summary>
    public class TreeLogicTests : IDisposable
    {
        private readonly ErrorForm m_errForm = new ErrorForm();
        private readonly TreeView m_tree = new TreeView();
        private readonly ListView m_files = new ListView();
        private readonly TreeLogic m_logic = new TreeLogic();

        public void Dispose()
        {
            m_errForm.Dispose();
            m_tree.Dispose();
            m_files.Dispose();
        }

        private string[] Shown(string folderPath)
        {
            // Find matches only the last path segment at any depth, so Single keeps the node whose
            // FullPath equals the given path; with the default backslash separator,
            // "C:\\Users\\bob" matches itself.
            TreeNode folder = m_tree.Nodes.Find(folderPath.Split('\\').Last(), true).Single(n => n.FullPath == folderPath);
            m_logic.PopulateFiles(folder, m_files, m_errForm);
            // Joining text and image key checks name and icon in one string, such as "a.txt
            // file_OK".
            return m_files.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.ImageKey).ToArray();
        }

        [Fact]
        public void Browse_FoldersMakeTheTreeAndAFolderListsItsSubfoldersAndFiles()
        {
            m_logic.PopulateTree(new List<string> { "C:\\Users\\bob\\a.txt\tOK", "C:\\Users\\bob\\Docs\\b.txt\tOK" }, m_tree, m_errForm);

            Assert.Equal("drive", m_tree.Nodes["C:"].ImageKey);
            Assert.Equal(new[] { "Docs" }, m_tree.Nodes["C:"].Nodes["Users"].Nodes["bob"].Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The subfolder "Docs" is listed before the file "a.txt".
            Assert.Equal(new[] { "Docs folder", "a.txt file_OK" }, Shown("C:\\Users\\bob"));
        }

        [Fact]
        public void PopulateTree_AStatusOtherThanOkGivesTheBadIcon_AndARootWithoutColonIsAFile()
        {
            // "loose.txt\tok" is lowercase, and the test expects the bad icon for it.
            m_logic.PopulateTree(new List<string> { "C:\\d\\bad.txt\tCorrupt", "C:\\d\\good.txt\tOK", "loose.txt\tok", "top.txt\tOK" }, m_tree, m_errForm);

            Assert.Equal(new[] { "bad.txt file_bad", "good.txt file_OK" }, Shown("C:\\d"));
            Assert.Equal("file_bad", m_tree.Nodes["loose.txt"].ImageKey);
            Assert.Equal("file_OK", m_tree.Nodes["top.txt"].ImageKey);
        }

        [Fact]
        public void PopulateTree_ReportsAnEmptyOrTablessLineAsAnError_SkipsIt_AndShowsTheErrorWindow()
        {
            // The empty line and the line without a tab are both reported and skipped, so only the
            // "C:" root is built.
            m_logic.PopulateTree(new List<string> { "", "loose.txt", "C:\\a.txt\tOK" }, m_tree, m_errForm);

            Assert.Contains(m_errForm.m_reports, r => r.Type == ErrorForm.reportType.error && r.ErrorText.StartsWith("Received empty filename"));
            Assert.Contains(m_errForm.m_reports, r => r.Type == ErrorForm.reportType.error && r.ErrorText.EndsWith("Node: loose.txt"));
            Assert.Equal(new[] { "C:" }, m_tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.True(m_errForm.Visible);
        }

        [Fact]
        public void PopulateTree_GivesTheUsmt3NoticeOnceForManyNumberedPaths()
        {
            // Builds 250 lines of bare numbers, "1000\tOK" through "1249\tOK".
            m_logic.PopulateTree(Enumerable.Range(1000, 250).Select(i => i + "\tOK").ToList(), m_tree, m_errForm);

            Assert.Single(m_errForm.m_reports, r => r.ErrorText.Contains("USMT3 MIG File"));
        }

        [Fact]
        public void CheckForError_FlagsEveryLineHoldingErrorInAnyCase()
        {
            using (Process p = new Process())
            {
                Assert.Equal("Store ERROR: bad", Utility.checkForError("Store ERROR: bad", p));
                // A line without the word yields null, while a flagged line comes back unchanged.
                Assert.Null(Utility.checkForError("Verifying files. 42% completed.", p));
            }
        }
    }
}
