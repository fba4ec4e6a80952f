// Stand-in for Microsoft's MigRecover.exe, the USMT recovery tool that MigViewer embeds and runs.
// The real tool can't be had here; this one answers the three calls that MigViewer makes, on a
// store that is a zip archive of files under their Windows paths ("C:/Users/bob/a.txt"), or such
// a zip encrypted as `openssl enc -aes-256-cbc -pbkdf2 -pass pass:KEY` writes it:
//   /v "<store>" "<dir>" ["<key>"]          verify the store and write <dir>\STATUS.TXT
//   /i:"<path>" "<store>" "<dest>" ["<key>"]  extract one file, or a folder given as <path>\*
//   "<store>" "<dest>" ["<key>"]            extract the whole store (USMT 3)
// Only lines that report a failure hold the word "Error": MigViewer treats every such line as one.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace MigRecover
{
    static class Program
    {
        static int Main(string[] args)
        {
            return Run(args);
        }

        private static int Run(string[] args)
        {
            try
            {
                if (args.Length >= 3 && args[0] == "/v")
                    return Verify(args[1], args[2], KeyAt(args, 3));
                if (args.Length >= 3 && args[0].StartsWith("/i:"))
                    return Extract(args[1], args[2], KeyAt(args, 3), args[0].Substring(3));
                if (args.Length >= 2)
                    return Extract(args[0], args[1], KeyAt(args, 2), null);
                Console.WriteLine("Error: usage: MigRecover /v store dir [key] | /i:path store dest [key] | store dest [key]");
            }
            catch (CryptographicException)
            {
                Console.WriteLine("Error: the key does not open the store.");
            }
            catch (InvalidDataException)
            {
                Console.WriteLine("Error: the file is not a migration store.");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return 1;
        }

        private static string KeyAt(string[] args, int index)
        {
            return args.Length > index ? args[index] : null;
        }

        /// <summary>
        /// Reads every file of the store back and writes one "path\tOK" or "path\tCorrupt" line per
        /// file to STATUS.TXT in UTF-16.
        /// </summary>
        private static int Verify(string store, string dir, string key)
        {
            string statusFile = Path.Combine(dir, "STATUS.TXT");
            // A status file left by an earlier run must not pass for this store's.
            File.Delete(statusFile);
            using (ZipArchive zip = OpenStore(store, key))
            {
                if (zip == null)
                    return 1;

                List<ZipArchiveEntry> files = FilesOf(zip);
                StringBuilder status = new StringBuilder();
                bool anyCorrupt = false;
                int shown = -1;
                for (int i = 0; i < files.Count; i++)
                {
                    bool whole = ReadsWhole(files[i]);
                    anyCorrupt |= !whole;
                    status.Append(StorePath(files[i]) + "\t" + (whole ? "OK" : "Corrupt") + "\r\n");
                    shown = Progress("Verifying files.", (i + 1) * 100 / files.Count, shown);
                }
                Progress("Verifying files.", 100, shown);
                File.WriteAllText(statusFile, status.ToString(), Encoding.Unicode);
                if (anyCorrupt)
                    Console.WriteLine("The content of some of the recovered files was corrupt.");
            }
            return 0;
        }

        /// <summary>
        /// Writes the files of the store under dest, the drive's colon dropped from each path. With an
        /// inclusion only that file, or every file below "folder\*", is written; without one the whole
        /// store is, with progress lines.
        /// </summary>
        private static int Extract(string store, string dest, string key, string inclusion)
        {
            using (ZipArchive zip = OpenStore(store, key))
            {
                if (zip == null)
                    return 1;

                List<ZipArchiveEntry> files = FilesOf(zip);
                if (inclusion != null)
                {
                    files = files.FindAll(f => Included(StorePath(f), inclusion));
                    if (files.Count == 0)
                    {
                        Console.WriteLine("Error: nothing in the store matches " + inclusion);
                        return 1;
                    }
                }

                int shown = -1;
                for (int i = 0; i < files.Count; i++)
                {
                    string target = Path.Combine(dest, StorePath(files[i]).Replace(":", "").Replace('\\', Path.DirectorySeparatorChar));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream from = files[i].Open())
                    using (Stream to = File.Create(target))
                    {
                        from.CopyTo(to);
                    }
                    if (inclusion == null)
                        shown = Progress("Extracting files.", (i + 1) * 100 / files.Count, shown);
                }
                if (inclusion == null)
                    Progress("Extracting files.", 100, shown);
            }
            return 0;
        }

        /// <summary>
        /// Opens the store, decrypting it first when it starts as openssl's salted format does. Returns
        /// null, having said so, for an encrypted store given no key.
        /// </summary>
        private static ZipArchive OpenStore(string store, string key)
        {
            byte[] data = File.ReadAllBytes(store);
            if (data.Length >= 16 && Encoding.ASCII.GetString(data, 0, 8) == "Salted__")
            {
                if (key == null)
                {
                    Console.WriteLine("The store appears to be encrypted.");
                    return null;
                }

                byte[] salt = new byte[8];
                Array.Copy(data, 8, salt, 0, salt.Length);
                using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(key, salt, 10000, HashAlgorithmName.SHA256))
                using (Aes aes = Aes.Create())
                {
                    byte[] keyAndIv = kdf.GetBytes(48);
                    byte[] aesKey = new byte[32], iv = new byte[16];
                    Array.Copy(keyAndIv, 0, aesKey, 0, 32);
                    Array.Copy(keyAndIv, 32, iv, 0, 16);
                    using (ICryptoTransform decryptor = aes.CreateDecryptor(aesKey, iv))
                    {
                        data = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                    }
                }
            }
            return new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
        }

        private static List<ZipArchiveEntry> FilesOf(ZipArchive zip)
        {
            List<ZipArchiveEntry> files = new List<ZipArchiveEntry>();
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                if (!entry.FullName.EndsWith("/"))
                    files.Add(entry);
            }
            return files;
        }

        private static string StorePath(ZipArchiveEntry entry)
        {
            return entry.FullName.Replace('/', '\\');
        }

        private static bool Included(string path, string inclusion)
        {
            if (inclusion.EndsWith("\\*"))
                return path.StartsWith(inclusion.Substring(0, inclusion.Length - 1), StringComparison.OrdinalIgnoreCase);
            return string.Equals(path, inclusion, StringComparison.OrdinalIgnoreCase);
        }

        private static bool ReadsWhole(ZipArchiveEntry entry)
        {
            try
            {
                long read = 0;
                int n;
                byte[] buffer = new byte[81920];
                using (Stream s = entry.Open())
                {
                    while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                        read += n;
                }
                return read == entry.Length;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Prints "prefix NN% completed." when the percentage has moved on; NN has two digits at least.
        /// </summary>
        private static int Progress(string prefix, int percent, int shown)
        {
            if (percent != shown)
                Console.WriteLine(prefix + " " + percent.ToString("00") + "% completed.");
            return percent;
        }
    }
}
