using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace MigViewer
{
    /// <summary>
    /// Runs a whole-store extraction on a BackgroundWorker and turns the tool's stdout into
    /// progress values, dialogs and error-form entries.
    /// </summary>
    public class Mig3Interface
    {
        private BackgroundWorker m_bg;
        private string m_fileName, m_dest, m_pw;
        private Process p;
        private string m_exceptionMsg = "";
        private ErrorForm m_errForm;


        public Mig3Interface(BackgroundWorker bg, string filename, string dest, string pw, ErrorForm frm)
        {
            m_bg = bg;
            m_fileName = filename;
            m_dest = dest;
            m_pw = pw;
            m_errForm = frm;
        }

        public void MigProcess(string tempDir)
        {
            try
            {
                // Progress values used: 0 at start, odd percentages while extracting, 102 on the
                // 100% line, and 101 after exit. Receivers have to treat values above 100 as
                // signals, not percentages.
                m_bg.ReportProgress(0);

                // A trailing backslash is trimmed from the destination. Otherwise a final \" would
                // escape the closing quote on the command line. For example, "C:\Out\" becomes
                // "C:\Out".
                string args = "\"" + m_fileName + "\" \"" + m_dest.TrimEnd(new char[] { '\\' }) + "\"";

                if (!String.IsNullOrEmpty(m_pw))
                {
                    // Quoted, as MigInterface passes it, so that a key with spaces stays one argument.
                    args += " \"" + m_pw.Replace("\"", "\\\"") + "\"";
                }

                p = new Process();
                p.StartInfo = new ProcessStartInfo(tempDir + "MigRecover.exe", args);
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.OutputDataReceived += new DataReceivedEventHandler(p_OutputDataReceived);
                p.EnableRaisingEvents = true;
                p.Start();
                p.BeginOutputReadLine();
                p.WaitForExit();

                //wait 0.5 seconds after exit to report 101 status
                System.Threading.Thread.Sleep(500);
                p.Close();
                m_bg.ReportProgress(101);
            }
            catch (Exception ex)
            {
                // Exceptions are collected into m_exceptionMsg and reported to the error form
                // instead of being thrown on the worker thread.
                m_exceptionMsg += ex.ToString();
                m_errForm.Report(ex.ToString(), ErrorForm.reportType.error);
            }
        }

        /// <summary>
        /// Called when stdout is written to. Used to write to the log file and get error messages for reporting.
        /// </summary>
        private void p_OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            int status = -1;

            try
            {
                // Lines that arrive after the process has exited, still queued in the buffer, are
                // handled too.
                if (!String.IsNullOrEmpty(e.Data))
                {
                    DialogResult dlgResult;
                    if (e.Data.StartsWith("The store appears to be encrypted"))
                    {
                        // The modal dialog blocks the output-reading thread until it is answered.
                        // Choosing No kills the tool.
                        dlgResult = MessageBox.Show("File appears encrypted. If this is an encrypted file, please use the encrypted file open within the file menu. Would you like to continue?", "Possible encryption", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dlgResult == System.Windows.Forms.DialogResult.No)
                        {
                            p.Kill();
                        }
                    }
                    else if (e.Data.StartsWith("The content of some of the recovered files was corrupt."))
                    {
                        MessageBox.Show("Some files reported corrupt. Corrupt files will have a red X icon.", "Corruption", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    if (e.Data.StartsWith("Extracting files.") && e.Data.Contains("%"))
                    {
                        // Exactly two characters after the prefix are read. "Extracting files. 45%
                        // ..." gives 45, "7%" gives "7%", which fails to parse and sets 0, and
                        // "100%" gives 10.
                        int.TryParse(e.Data.Substring("Extracting files. ".Length, 2), out status);
                    }
                    if (e.Data.StartsWith("Extracting files. 100% completed."))
                    {
                        status = 102;
                    }


                    string errMsg = Utility.checkForError(e.Data, (Process)sender);
                    if (errMsg != null)
                    {
                        m_errForm.Report(errMsg, ErrorForm.reportType.error);
                    }


                    // Only odd values are forwarded, to reduce the number of UI updates. This lets
                    // 101 and other odd percentages through but drops 102.
                    if (status != -1 && status % 2 == 1)
                    {
                        m_bg.ReportProgress(status);
                    }
                    m_errForm.Report(e.Data, ErrorForm.reportType.log);
                }

            }
            catch (Exception ex)
            {
                m_exceptionMsg += ex.ToString();
            }
        }
    }
}
