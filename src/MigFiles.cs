using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;

namespace MigViewer
{
    public static class MigFiles
    {
        private const string USMT3_DIR_SUFFIX = "USMT3";

        private static List<string> m_log;
        private static string m_error;
        /// <summary>
        /// Recovers the MigRecover.exe file and dependencies to provided path
        /// </summary>
        public static void MigRecoverToTemp(string tempDir)
        {
            Assembly exe = Assembly.GetExecutingAssembly();
            String[] resources = exe.GetManifestResourceNames();
            Directory.CreateDirectory(tempDir);
            // The USMT3 folder is tempDir plus the suffix with no separator, so tempDir is
            // expected to end in a backslash. The USMT3 resource path below and the MigRecover.exe
            // path make the same assumption.
            Directory.CreateDirectory(tempDir + USMT3_DIR_SUFFIX);

            foreach (var res in resources)
            {
                // Only .exe and .dll resources are written out. Any other embedded resource stays
                // in the assembly.
                if (res.ToLower().EndsWith(".exe") || res.ToLower ().EndsWith (".dll"))
                {
                    string path;
                    byte[] bytes;
                    using (Stream stream = exe.GetManifestResourceStream(res))
                    {
                        // A single Read is assumed to fill the whole buffer from an embedded resource
                        // stream of known Length.
                        bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                    }
                    // Manifest names end in "<name>.<ext>", so the text after the second-to-last
                    // dot is kept. For "MigViewer.Resources.MigRecover.exe" this gives
                    // "MigRecover.exe". A file name with more dots is cut to its last two parts.
                    String fname = res.Substring(res.LastIndexOf(".", res.LastIndexOf(".") - 1) + 1); //just the filename
                    path = tempDir;
                    // Any resource whose name contains "usmt3", in any case, goes into the USMT3
                    // subfolder. This keeps both tool sets side by side under one temp root.
                    if (res.ToLower().Contains("usmt3"))
                    {
                        path = tempDir + USMT3_DIR_SUFFIX + @"\";
                    }

                    using (FileStream fstream = new FileStream(path + fname, FileMode.Create))
                    {
                        fstream.Write(bytes, 0, bytes.Length);
                    }
                }
            }

        }

        /// <summary>
        /// Removes all extracted MigRecover.exe and related DLLs from the provided path
        /// </summary>
        /// <param name="tempdir"></param>
        public static void MigRemoveFiles(string tempdir)
        {
            try
            {
                // Both deletes share one try, so if the first throws, the USMT3 folder is left
                // behind. Any failure is swallowed, because cleanup must not stop the caller.
                Directory.Delete(tempdir, true);
                Directory.Delete(tempdir + USMT3_DIR_SUFFIX, true);
            }
            catch { }
        }

        /// <summary>
        /// Used to extract a single folder from the USMT3 file.
        /// </summary>
        /// <param name="tempDir">Temp Directory for where the MigRecover.exe and dependencies are</param>
        /// <param name="MigPath">Filename of the Mig file</param>
        /// <param name="pathExtractInclusion">Path to extract from the mig file</param>
        /// <param name="isFolder">If the Path to extract is a folder or directory</param>
        /// <param name="pathToExtractTo">Where to extract the directory / folder to</param>
        /// <param name="PW">Password to use if any</param>
        public static void MigExtractFiles(string tempDir, string MigPath, string pathExtractInclusion, bool isFolder, string pathToExtractTo, string PW)
        {
            Process p = new Process();
            // The log is static and is replaced on every call, so it only holds output from the
            // most recent extraction.
            m_log = new List<string>();
            m_error = null;

            string args = "/i:\"" + pathExtractInclusion;
            //Append wildcard to include subfolders, but only when it's a folder
            if (isFolder)
                args += @"\*";//Extracting a folder requires a \* after it to extract all files inside it, files only extract just the file
            
            // A trailing backslash, as in a drive root "D:\", is doubled so that it does not escape
            // the closing quote.
            if (pathToExtractTo.EndsWith("\\"))
                pathToExtractTo += "\\";
            args += "\" \"" + MigPath + "\" \"" + pathToExtractTo + "\"";

            // A null or empty password adds nothing. Any other is quoted, as MigInterface passes
            // it, so that a key with spaces stays one argument.
            if (!String.IsNullOrEmpty(PW))
                args += " \"" + PW.Replace("\"", "\\\"") + "\"";

            p.StartInfo = new ProcessStartInfo(tempDir + "MigRecover.exe", args);
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.EnableRaisingEvents = true;
            // Handlers run on a thread-pool thread while WaitForExit blocks the caller.
            p.OutputDataReceived += new DataReceivedEventHandler(p_dataExtract);

            p.Start();
            p.BeginOutputReadLine();
            p.WaitForExit();            
            p.Close();
            // An error line from the tool fails the extraction, so that the caller can report it.
            if (m_error != null)
                throw new ApplicationException(m_error);
        }

        private static void p_dataExtract(object sender, DataReceivedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Data))
            {
                m_log.Add(e.Data);
                // An output line containing "error" closes the process handle and is kept for
                // MigExtractFiles to throw. WaitForExit may then return early or throw, depending on
                // timing.
                m_error = Utility.checkForError(e.Data, (Process)sender) ?? m_error;
            }
        }
    }
}
