/*
 * Writes plain text lines to a startup log that works before the main logger exists. The
 * constructor deletes any earlier file so that each run starts empty. Every WriteLine opens the
 * file, appends one line and closes it again.
 */
using System;
using System.IO;

namespace SsAppLogic
{
    public class LocalLogger
    {
        public bool Enabled { get; private set; }
        internal String Filename { get; private set; }

        public LocalLogger(String filename,String company,String product)
        {
            Enabled = false;
            try
            {
                String dir = GetLocalLogPath(company,product);

                if (dir != null) Enabled = true;
                Filename = Path.Combine(dir, filename);
                if (File.Exists(Filename)) File.Delete(Filename);
                Enabled = true;
            }
            catch
            {
                // Any failure here, such as a null folder reaching Path.Combine, leaves Enabled
                // false, and WriteLine then does nothing.
                Enabled = false;
            }

        }
        public static String GetLocalLogPath(String company,String product)
        {
            String dir = null;
            try
            {
                                    // The folder is LocalApplicationData, then company, then
                                    // product, with C:\temp as the base when the special folder is
                                    // empty; null is returned if creating it fails.
                                    dir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                if (String.IsNullOrEmpty(dir))
                {
                    dir = "C:\\temp";
                }

                dir = dir + Path.DirectorySeparatorChar + company;
                dir = dir + Path.DirectorySeparatorChar + product;

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception)
            {
                dir = null;
            }
            return dir;
        }
        public void WriteLine(String msg)
        {
            if (!Enabled) return;

            {
                StreamWriter file_out = null;
                try
                {
                    if (Filename != null)
                    {
                        // Opening the file for each line keeps no handle between calls; write
                        // errors are swallowed, so WriteLine never throws to its caller.
                        file_out = File.Exists(Filename) ? File.AppendText(Filename) : File.CreateText(Filename);
                        file_out.WriteLine(msg);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (file_out != null) file_out.Close();
                }
            }
        }
    }
}
