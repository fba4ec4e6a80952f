using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace MigViewer
{
    public class MigInterface
    {
        private String m_fileName = null;
        private Process p = null;
        private BackgroundWorker m_bg = null;
        private String m_pw = null;
        private ErrorForm m_frmReport = null;

        public String m_exceptionMsg = "";

        public MigInterface(BackgroundWorker bg, String filename, String pw, ErrorForm frm)
        {
            this.m_bg = bg;
            this.m_fileName = filename;
            this.m_pw = pw;
            this.m_frmReport = frm;
        }

        /// <summary>
        /// Main processing method - issues commands to generate files in the temp driectory and parse
        /// results.
        /// </summary>
        /// <param name="tempdir">The temporary directory in which to work</param>
        /// <returns></returns>
        public List<String> MigProcess(String tempdir)
        {
            // Status generation swallows its own errors, so a failed run shows up only through the
            // missing status file.
            MigGenStatusTXT(tempdir, m_fileName);
            List<String> migData = MigParseStatusFile(tempdir);

            if (migData == null)
            {
                throw new ApplicationException("Critical. MigData is null, no data to work with. Ending");
            }

            return migData;
        }

        /// <summary>
        /// Creates a status file describing the modified files within the MIG archive
        /// </summary>
        /// <param name="tempDir">temporary directory where generated files will exist</param>
        /// <param name="migFileLocation">Location of MIG file</param>
        private void MigGenStatusTXT( String tempDir, String migFileLocation)
        {
            try
            {
                m_bg.ReportProgress(0);
                // Arguments are /v, the archive path, then the work directory with any trailing
                // backslash removed, since "dir\" followed by a closing quote would escape that
                // quote.
                String sArguments = "/v \"" + migFileLocation + "\" \"" + tempDir.TrimEnd('\\') +"\"";

                if (!String.IsNullOrEmpty(m_pw))
                {
                    // The password goes last and quoted; embedded double quotes are
                    // backslash-escaped so the tool receives it as one argument.
                    sArguments += " \"" + m_pw.Replace("\"", "\\\"") + "\"";
                }

                p = new Process();
                // The recovery tool is expected to sit in the temp directory, so tempDir must end
                // with a path separator.
                p.StartInfo = new ProcessStartInfo(tempDir + "MigRecover.exe", sArguments);
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.OutputDataReceived += new DataReceivedEventHandler(p_OutputDataReceived);
                p.EnableRaisingEvents = true;
                p.Start();
                p.BeginOutputReadLine();
                // WaitForExit can return while redirected output lines are still being delivered;
                // the pause below gives late OutputDataReceived callbacks time to run.
                p.WaitForExit();

                //icky bad hack, but there's async nature to things sometimes
                System.Threading.Thread.Sleep(500);
                p.Close();
                // 101 lies outside any percentage the output handler reports, so the receiving
                // side can treat it as a distinct signal.
                m_bg.ReportProgress(101);     
            }
            catch (Exception e)
            {
                // Failures are collected as text rather than thrown; MigProcess then fails only
                // when the status file cannot be read.
                m_exceptionMsg += e.ToString();
            }
        }

        /// <summary>
        /// Parses the output of MigRecover to create a list of strings that describe the changed files
        /// </summary>
        /// <param name="tempDir"></param>
        private List<String> MigParseStatusFile(String tempDir)
        {
            try
            {
                List<String> retList = new List<string>();

                // STATUS.TXT is written by the tool into the temp directory and read as UTF-16
                // text; each line becomes one list entry.
                using (StreamReader sr = new StreamReader(tempDir + "STATUS.TXT", Encoding.Unicode))
                {
                    String line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        retList.Add(line);
                    }
                }

                return retList;
            }
            catch (Exception e)
            {
                m_exceptionMsg += e.ToString();
                // Null signals a read failure, which MigProcess turns into an exception; an empty
                // file yields an empty list instead.
                return null;
            }
        }

        /// <summary>
        /// Writes output from MigRecover to the log and checks for "boss fight" level errors
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            int perc = -1;
            try
            {
                // Runs on a thread-pool thread, also for lines arriving after the tool exits.
                if (!String.IsNullOrEmpty(e.Data))
                {
                    if (e.Data.StartsWith("The store appears to be encrypted"))
                    {
                        DialogResult result;
                        result = MessageBox.Show("File appears encrypted. If this is an encrypted file, please use the encrypted file open within the file menu. Would you like to continue?", "Possible encryption",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        if (result == DialogResult.No)
                        {
                            // Declining stops the tool, so the status file may be missing or
                            // incomplete afterwards.
                            p.Kill();
                        }
                    }
                    else if (e.Data.StartsWith("The content of some of the recovered files was corrupt."))
                    {
                        MessageBox.Show("Some files reported corrupt. Corrupt files will have a red X icon.", "Corruption",
                             MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    if (e.Data.StartsWith("Verifying files.") && e.Data.Contains("%"))
                    {
                        // Takes the two characters after the prefix, e.g. "Verifying files. 47%
                        // ..." gives 47; a single digit such as "5%" gives "5%", fails to parse
                        // and sets perc to 0.
                        int.TryParse(e.Data.Substring("Verifying files. ".Length, 2), out perc);
                    }

                    if (e.Data.StartsWith("Extracting files. 100% completed."))
                    {
                        // 102 marks extraction finished, separate from the verify percentages and
                        // the 101 sent after exit.
                        perc = 102;
                    }

                    //check if this is an error
                    String errorMessage = Utility.checkForError(e.Data, (Process)sender);

                    if (errorMessage != null)
                    {
                        m_frmReport.Report(errorMessage, ErrorForm.reportType.error);
                    }

                    // Only odd values are reported, which thins out progress calls; 0 and 102 are
                    // never sent from here.
                    if (perc != -1 && perc % 2 == 1)  //hack to prevent deadlock
                    {
                        m_bg.ReportProgress(perc);
                    }

                    m_frmReport.Report(e.Data, ErrorForm.reportType.log);
                }
            }
            catch (Exception ex)
            {
                m_exceptionMsg += ex.ToString();
            }
        }
    }
}
