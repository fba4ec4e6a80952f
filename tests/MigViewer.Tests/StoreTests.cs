using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using MigViewer;
using Xunit;

// WinForms windows are made on the test's own thread; one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MigViewer.Tests
{
    /// <summary>
    /// The jobs that run the recovery tool, as the main window runs them: the tool written out by
    /// MigFiles.MigRecoverToTemp, on stores that each test writes.
    /// </summary>
    public class StoreTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "migviewer-test-" + Guid.NewGuid().ToString("N"));
        private readonly string m_tempDir;
        private readonly ErrorForm m_errForm = new ErrorForm();
        private readonly BackgroundWorker m_worker = new BackgroundWorker();

        public StoreTests()
        {
            // The main window's temp folder ends with a backslash; the code appends names to it.
            m_tempDir = m_dir + "\\tool\\";
            MigFiles.MigRecoverToTemp(m_tempDir);
            m_worker.WorkerReportsProgress = true;
        }

        public void Dispose()
        {
            m_errForm.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Writes a store holding the given paths, each file holding its own path; encrypted as
        /// openssl does when a key is given.
        /// </summary>
        private string MakeStore(string key, params string[] paths)
        {
            string zipFile = Path.Combine(m_dir, "store.zip");
            using (ZipArchive zip = new ZipArchive(File.Create(zipFile), ZipArchiveMode.Create))
            {
                foreach (string path in paths)
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(path).Open()))
                        writer.Write(path);
                }
            }
            if (key == null)
                return zipFile;

            string store = Path.Combine(m_dir, "store.MIG");
            ProcessStartInfo openssl = new ProcessStartInfo("openssl", "enc -aes-256-cbc -pbkdf2 -pass \"pass:" + key + "\" -in " + zipFile + " -out " + store);
            openssl.UseShellExecute = false;
            using (Process p = Process.Start(openssl))
                p.WaitForExit();
            return store;
        }

        private string[] FilesUnder(string dir)
        {
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length + 1).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void Open_ListsEachFileWithItsStatusAndLogsTheToolsOutput()
        {
            string store = MakeStore(null, "C:/Users/bob/a.txt", "C:/Users/bob/Docs/b.txt");

            List<string> lines = new MigInterface(m_worker, store, null, m_errForm).MigProcess(m_tempDir);

            Assert.Equal(new[] { "C:\\Users\\bob\\a.txt\tOK", "C:\\Users\\bob\\Docs\\b.txt\tOK" }, lines);
            Assert.Contains(m_errForm.m_reports, r => r.Type == ErrorForm.reportType.log && r.ErrorText == "Verifying files. 100% completed.");
            // The status file is let go, so that the tool can write it again for the next store.
            File.Open(m_tempDir + "STATUS.TXT", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void OpenEncrypted_ListsWithTheKey_AndAWrongKeyReportsAnErrorAndThrows()
        {
            string store = MakeStore("s3cret", "C:/Users/bob/a.txt");

            Assert.Equal(new[] { "C:\\Users\\bob\\a.txt\tOK" }, new MigInterface(m_worker, store, "s3cret", m_errForm).MigProcess(m_tempDir));

            // The status file of the listing above must not pass for this one's.
            MigInterface wrongKey = new MigInterface(m_worker, store, "wrong", m_errForm);
            Assert.Throws<ApplicationException>(() => wrongKey.MigProcess(m_tempDir));
            Assert.Contains(m_errForm.m_reports, r => r.Type == ErrorForm.reportType.error && r.ErrorText.Contains("Error"));
        }

        [Fact]
        public void Extract_WritesOneFolderWithAllItHolds_AndOneFileAlone_AlsoWithAKeyHoldingASpace()
        {
            string[] paths = { "C:/Users/bob/Docs/b.txt", "C:/Users/bob/Docs/Old/c.txt", "C:/Users/bob/a.txt", "C:/Users/bob/z.txt" };
            string dest = Path.Combine(m_dir, "out");

            MigFiles.MigExtractFiles(m_tempDir, MakeStore(null, paths), "C:\\Users\\bob\\Docs", true, dest, null);
            MigFiles.MigExtractFiles(m_tempDir, MakeStore("my key", paths), "C:\\Users\\bob\\a.txt", false, dest, "my key");

            Assert.Equal(new[] { "C/Users/bob/Docs/Old/c.txt", "C/Users/bob/Docs/b.txt", "C/Users/bob/a.txt" }, FilesUnder(dest));
            Assert.Equal("C:/Users/bob/a.txt", File.ReadAllText(Path.Combine(dest, "C/Users/bob/a.txt")));
        }

        [Fact]
        public void Usmt3Extract_WritesTheWholeStore_AndReportsAToolThatFailsToStart()
        {
            string store = MakeStore("k 3y", "C:/Users/bob/a.txt", "D:/Data/d.bin");
            string dest = Path.Combine(m_dir, "usmt3");

            new Mig3Interface(m_worker, store, dest, "k 3y", m_errForm).MigProcess(m_tempDir + "USMT3\\");

            Assert.Equal(new[] { "C/Users/bob/a.txt", "D/Data/d.bin" }, FilesUnder(dest));
            Assert.DoesNotContain(m_errForm.m_reports, r => r.Type == ErrorForm.reportType.error);

            new Mig3Interface(m_worker, store, dest, "k 3y", m_errForm).MigProcess(m_dir + "\\no-tool\\");
            Assert.Contains(m_errForm.m_reports, r => r.Type == ErrorForm.reportType.error && r.ErrorText.Contains("MigRecover.exe"));
        }
    }
}
