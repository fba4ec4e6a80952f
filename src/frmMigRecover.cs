using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MigViewer
{
    /// <summary>
    /// The main window: opens a store, shows it as a folder tree and a file list, and extracts from
    /// it with the recovery tool written to a temp folder of its own.
    /// </summary>
    public partial class frmMigRecover : Form
    {
        private string m_tempDir;
        private ErrorForm m_errForm = new ErrorForm();
        private TreeLogic m_tree = new TreeLogic();
        private MigInterface m_mig;
        private string m_migFile;
        private string m_pw;

        public frmMigRecover()
        {
            InitializeComponent();
        }

        private void frmMigRecover_Load(object sender, EventArgs e)
        {
            // The code appends names to the temp folder directly, so it ends with a separator.
            m_tempDir = Path.GetTempPath() + Utility.RandomString(8, true) + "\\";
            MigFiles.MigRecoverToTemp(m_tempDir);
        }

        private void frmMigRecover_FormClosing(object sender, FormClosingEventArgs e)
        {
            MigFiles.MigRemoveFiles(m_tempDir);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenStore(false);
        }

        private void openEncryptedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenStore(true);
        }

        /// <summary>
        /// Lists the chosen store on the worker; the tree is filled when it completes. The key, if
        /// any, is kept for extracting from that store.
        /// </summary>
        private void OpenStore(bool encrypted)
        {
            if (bgWorker.IsBusy || openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            string pw = null;
            if (encrypted && (pw = AskKey()) == null)
                return;

            m_migFile = openFileDialog.FileName;
            m_pw = pw;
            treeMig.Nodes.Clear();
            fileView.Items.Clear();
            m_mig = new MigInterface(bgWorker, m_migFile, m_pw, m_errForm);
            bgWorker.RunWorkerAsync(m_mig);
        }

        private void usmt3ExtractToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bgWorker.IsBusy || openFileDialog.ShowDialog(this) != DialogResult.OK || folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                return;

            string pw = AskKey();
            if (pw != null)
                bgWorker.RunWorkerAsync(new Mig3Interface(bgWorker, openFileDialog.FileName, folderBrowserDialog.SelectedPath, pw, m_errForm));
        }

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // MigRecoverToTemp writes the USMT 3 tool into the USMT3 subfolder.
            if (e.Argument is Mig3Interface)
                ((Mig3Interface)e.Argument).MigProcess(m_tempDir + "USMT3\\");
            else
                e.Result = ((MigInterface)e.Argument).MigProcess(m_tempDir);
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // 101 (the tool has ended) and 102 (extraction reached 100%) are signals: the bar is full.
            progressBar.Value = Math.Min(e.ProgressPercentage, progressBar.Maximum);
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                m_errForm.Report(e.Error.Message + Environment.NewLine + m_mig.m_exceptionMsg, ErrorForm.reportType.error);
            }
            else if (e.Result != null)
            {
                // The file lists belong to one store.
                m_tree = new TreeLogic();
                m_tree.PopulateTree((List<string>)e.Result, treeMig, m_errForm);
            }
        }

        private void treeMig_AfterSelect(object sender, TreeViewEventArgs e)
        {
            m_tree.PopulateFiles(e.Node, fileView, m_errForm);
        }

        /// <summary>
        /// Extracts the item selected in fileView, or else the selected tree node. Only a file is
        /// extracted alone; a drive or folder is extracted with all it holds.
        /// </summary>
        private void extractToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode dirNode = treeMig.SelectedNode;
            if (dirNode == null)
                return;

            string path = dirNode.FullPath;
            string imageKey = dirNode.ImageKey ?? "";
            if (fileView.SelectedItems.Count > 0)
            {
                path += "\\" + fileView.SelectedItems[0].Text;
                imageKey = fileView.SelectedItems[0].ImageKey;
            }

            if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                MigFiles.MigExtractFiles(m_tempDir, m_migFile, path, !imageKey.StartsWith("file_"), folderBrowserDialog.SelectedPath, m_pw);
            }
            catch (Exception ex)
            {
                m_errForm.Report(ex.ToString(), ErrorForm.reportType.error);
            }
        }

        private void logToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_errForm.Show();
            m_errForm.BringToFront();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Asks for a store's key; null when cancelled.
        /// </summary>
        private string AskKey()
        {
            using (Form dlg = new Form())
            using (TextBox txtKey = new TextBox())
            using (Button btnOK = new Button())
            using (Button btnCancel = new Button())
            {
                dlg.Text = "Key";
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ShowInTaskbar = false;
                dlg.ClientSize = new Size(260, 72);
                txtKey.SetBounds(10, 10, 240, 20);
                txtKey.PasswordChar = '*';
                btnOK.SetBounds(94, 40, 75, 23);
                btnOK.Text = "OK";
                btnOK.DialogResult = DialogResult.OK;
                btnCancel.SetBounds(175, 40, 75, 23);
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                dlg.Controls.AddRange(new Control[] { txtKey, btnOK, btnCancel });
                dlg.AcceptButton = btnOK;
                dlg.CancelButton = btnCancel;
                return dlg.ShowDialog(this) == DialogResult.OK ? txtKey.Text : null;
            }
        }
    }
}
