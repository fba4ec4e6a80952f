using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MigViewer
{
    /// <summary>
    /// Collects the log lines and errors that every part of the program reports, and shows them in
    /// one list. An error brings the window up; closing it only hides it.
    /// </summary>
    public partial class ErrorForm : Form
    {
        public enum reportType { error, log }

        /// <summary>
        /// Every report so far, in order. Lock it to read it while a tool may still be reporting.
        /// </summary>
        public List<InnerError> m_reports = new List<InnerError>();

        public ErrorForm()
        {
            InitializeComponent();
            // The window belongs to the thread that makes it, so that reports from the tool's
            // output thread are handed to that thread even before the window was ever shown.
            CreateHandle();
        }

        /// <summary>
        /// Keeps the report and lists it; may be called from any thread.
        /// </summary>
        public void Report(string text, reportType type)
        {
            InnerError report = new InnerError();
            report.Type = type;
            report.ErrorText = text;
            lock (m_reports)
            {
                m_reports.Add(report);
            }

            // BeginInvoke, not Invoke: the UI thread may itself be waiting for the tool.
            if (InvokeRequired)
                BeginInvoke(new Action<InnerError>(ShowReport), report);
            else
                ShowReport(report);
        }

        private void ShowReport(InnerError report)
        {
            // A list row shows one line; a report such as an exception's text may hold several.
            string oneLine = report.ErrorText.Replace("\r", "").Replace('\n', ' ');
            lstReports.Items.Add(new ListViewItem(new string[] { report.Type.ToString(), oneLine }));
            if (report.Type == reportType.error)
            {
                Show();
                BringToFront();
            }
        }

        private void ErrorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
