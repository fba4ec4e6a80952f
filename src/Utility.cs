/*
 * Shared helpers: one builds a random string of letters, and the other flags a tool's output line
 * as an error and closes that process's handle.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;

namespace MigViewer
{
    public class InnerError
    {
        public ErrorForm.reportType Type;
        public string ErrorText;
    }

    static class Utility
    {
         public static string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            char ch;
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[1];
                for (int i = 0; i < size; i++)
                {
                    // Bytes 234 and above are drawn again because 234 is 9 times 26, so the
                    // remainder below is spread evenly over A to Z. A byte of 27 gives 27 % 26 +
                    // 65 = 66, which is "B".
                    do { random.GetBytes(buffer); } while (buffer[0] >= 234);
                    ch = Convert.ToChar(buffer[0] % 26 + 65);
                    builder.Append(ch);
                }
            }
            if (lowerCase)
                return builder.ToString().ToLower();
            return builder.ToString();
        }
        public static string checkForError(string eData, Process p)
        {
            string msg = null;

            // Any line containing "error" in any letter case counts. It is returned unchanged and
            // the process handle is closed, with a failing Close ignored; other lines return null.
            if (eData.ToLower().Contains("error"))
            {
                msg = eData;

                try
                {
                    p.Close();
                }
                catch { }
            }

            return msg;
        }

        private delegate void SetControlPropertyThreadSafeDelegate(Control control, string propertyName, object propertyValue);

    }
}
