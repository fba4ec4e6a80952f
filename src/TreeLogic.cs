/*
 * Builds a folder tree and per-folder file lists from lines of "path<TAB>status" text, then fills
 * a list view for a chosen folder. PopulateTree walks the backslash-separated segments of each
 * path, reusing or adding tree nodes for folders. Along the way, fileCheckAndAdd diverts each
 * path's last segment into dirFiles under its parent folder's FullPath. PopulateFiles later reads
 * dirFiles with the same FullPath key, so it gives results only for nodes of a tree that
 * PopulateTree has already filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MigViewer
{
    public partial class TreeLogic
    {
        /// <summary>
        /// Maps a folder node's FullPath to the names of the files directly inside it. A name
        /// ending in '*' marks a status other than "OK".
        /// </summary>
        private Dictionary<string,List<string>> dirFiles;

        public TreeLogic()
        {
            dirFiles = new Dictionary<string, List<string>>();
        }

        public void PopulateTree(List<string> statusTxtFile, TreeView treeMig, ErrorForm errForm)
        {
            treeMig.Nodes.Clear();
            TreeNode node =null;
            int IntScan = 0;
            bool hasAlreadyNotifiedOfUSMT3File = false;

            // Each line is walked from the root. For "C:\Users\a.txt<TAB>OK", the segments "C:"
            // and "Users" become or reuse nodes, and "a.txt" is recorded in dirFiles under
            // "C:\Users".
            foreach (string fileNode in statusTxtFile)
            {
                if (String.IsNullOrEmpty(fileNode))
                {
                    errForm.Report("Received empty filename for a file, skipping.", ErrorForm.reportType.error);
                    continue;
                }
                string[] fields = fileNode.Split('\t');
                // Entries that fail this check are reported; one without a tab is also skipped, as
                // fields[1] is read below.
                if (fields.Length < 2 || fields.Length > 3)
                {
                    errForm.Report("Split node down to filepath and status, but received less or more than 2 results? Node: " + fileNode, ErrorForm.reportType.error);
                    if (fields.Length < 2)
                        continue;
                }

                var nodes = fields[0].Split('\\');
                for (int i = 0; i < nodes.Length; i++)
                {
                    if(fileCheckAndAdd(i,nodes,fields,node,fileNode,errForm))
                        break;

                    // The first segment becomes a top-level node. It gets the drive image when the
                    // path has a colon. Otherwise it gets a file image chosen by the status, since
                    // a path with no backslash has no folder to be listed under.
                    if (node == null)
                    {
                        if (!treeMig.Nodes.ContainsKey(nodes[i]))
                        {
                            string imgKey = "drive";

                            if (!fields[0].Contains(':'))
                            {
                                imgKey = "file_OK";
                                if (fields[1] != "OK")
                                    imgKey = "file_bad";
                            }

                            node = treeMig.Nodes.Add(nodes[i], nodes[i], imgKey, imgKey);
                        }
                        else
                            node = treeMig.Nodes[nodes[i]];
                    }
                    else
                    {
                        if (node.Nodes.ContainsKey(nodes[i]))
                        {
                            node = node.Nodes[nodes[i]];
                        }
                        else
                        {
                            // Folder nodes below the top level use image index 1. Any folder
                            // directly under a node whose text has a colon is expanded, so drive
                            // roots show their first level.
                            node = node.Nodes.Add(nodes[i], nodes[i], 1, 1);
                            try
                            {
                                if (node.Parent.Text.Contains(':')) node.Parent.Expand();
                            }
                            catch { }
                        }
                    }
                }

                // Counts consecutive lines whose first segment parses as an integer. Only a run
                // longer than 200 triggers the warning, which is given once, and any other line
                // resets the count.
                int intParse;
                //some usmt3 files have their filelists parsed as ints
                if (int.TryParse(nodes[0], out intParse))
                {
                    IntScan++;
                }
                else
                {
                    IntScan = 0;
                }

                if (IntScan > 200 && !hasAlreadyNotifiedOfUSMT3File)
                {
                    errForm.Report("File appears that it may be a USMT3 MIG File. Try extracting through USMT 3 menu option", ErrorForm.reportType.error);
                    hasAlreadyNotifiedOfUSMT3File = true;
                    errForm.Report("Continuing load...", ErrorForm.reportType.log);
                }
                // Pumps pending window messages between lines so the form keeps repainting during
                // a long load.
                Application.DoEvents();

                // Reset so that the next line's walk starts again at the top level.
                node = null;
            }

            treeMig.Sort();
        }

        /// <summary>
        /// When nodes[i] is the last segment of a path below a folder node, it is a file: its name is
        /// recorded under the folder's FullPath, with a '*' when the status is not "OK", and true
        /// ends the walk. Otherwise false lets PopulateTree make the node.
        /// </summary>
        private bool fileCheckAndAdd(int i, string[] nodes, string[] fields, TreeNode node, string fileNode, ErrorForm errForm)
        {
            if (node == null || i != nodes.Length - 1)
                return false;

            try
            {
                string name = fields[1] == "OK" ? nodes[i] : nodes[i] + "*";
                List<string> files;
                if (!dirFiles.TryGetValue(node.FullPath, out files))
                {
                    files = new List<string>();
                    dirFiles.Add(node.FullPath, files);
                }
                files.Add(name);
            }
            catch (Exception ex)
            {
                errForm.Report("Could not add file from node: " + fileNode + ". Error: " + ex.Message, ErrorForm.reportType.error);
            }
            // True is returned even when recording fails, so a failed file is reported but never
            // added as a tree node.
            return true;
        }
       
        public void PopulateFiles(TreeNode dirNode, ListView fileView, ErrorForm errForm)
        {
            fileView.Items.Clear();
            List<String> fileList;
            string imgKey;
            foreach (TreeNode node in dirNode.Nodes)
            {
                // Child folders come first, each with the "folder" image, followed by the files
                // recorded for this folder's FullPath.
                fileView.Items.Add(node.Text, "folder");
            }

            if (dirFiles.ContainsKey(dirNode.FullPath))
            {
                fileList = dirFiles[dirNode.FullPath];
                foreach (string file in fileList)
                {
                    try
                    {
                        if (file.EndsWith("*"))
                        {
                            imgKey = "file_bad";
                        }
                        else
                        {
                            imgKey = "file_OK";
                        }
                        // The '*' marker picks the bad-file image and is trimmed before display,
                        // so "a.txt*" shows as "a.txt" with "file_bad".
                        fileView.Items.Add(file.TrimEnd(new char[] { '*' }), imgKey);
                    }
                    catch (Exception ex)
                    {
                        string output = String.IsNullOrEmpty(file) ? "" : file;
                        errForm.Report("Error populating specific file: '" + output + "'. Error: " + ex.ToString(), ErrorForm.reportType.error);
                    }
                }
            }
        }
    }
}
