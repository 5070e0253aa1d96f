// Stand-in for the maker's SsSettings library, which is not in this repository: settings kept as XML
// in a file, the place and size of forms kept between runs, and string encryption for stored secrets.
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SsSettings
{
    public delegate void SettingEventHandler(object sender, SettingEventArgs e);

    public class SettingEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public SettingEventArgs(string message)
        {
            Message = message;
        }
    }

    /// <summary>
    /// Holds a T read from and written to the named XML file.
    /// </summary>
    public class SsSettings<T> where T : new()
    {
        public string FileName { get; private set; }

        public T Data { get; private set; } = new T();

        public SsSettings(string filename)
        {
            FileName = filename;
        }

        /// <summary>
        /// Loads the file; a missing or unreadable file leaves a new T.
        /// </summary>
        public bool Read()
        {
            Data = new T();
            if (!File.Exists(FileName)) return false;
            try
            {
                using (var stream = File.OpenRead(FileName))
                {
                    Data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public virtual bool Write()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FileName)));
                using (var stream = File.Create(FileName))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, Data);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Keeps each form's bounds and window state in a file named after the form under the given folder.
    /// </summary>
    public class FormPositionKeeper
    {
        private readonly string Folder;

        public FormPositionKeeper(string folder)
        {
            Folder = folder;
        }

        private string FileOf(Form form)
        {
            return Path.Combine(Folder, form.Name + ".position");
        }

        public void Restore(Form form)
        {
            try
            {
                var file = FileOf(form);
                if (!File.Exists(file)) return;
                var values = File.ReadAllText(file).Split(',');
                var bounds = new Rectangle(int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]), int.Parse(values[3]));
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
                if ((FormWindowState)int.Parse(values[4]) == FormWindowState.Maximized) form.WindowState = FormWindowState.Maximized;
            }
            catch (Exception)
            {
            }
        }

        public void Regist(Form form)
        {
            try
            {
                var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                Directory.CreateDirectory(Folder);
                File.WriteAllText(FileOf(form), $"{bounds.X},{bounds.Y},{bounds.Width},{bounds.Height},{(int)form.WindowState}");
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// AES with a key derived from the given key text; the output is Base64 of a random salt, IV and cipher text.
    /// </summary>
    public static class Encrypter
    {
        private const int SaltSize = 16;

        public static string EncryptString(string text, string key)
        {
            if (text == null) return null;
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            using (var aes = CreateAes(key, salt))
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(text);
                var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                var output = new byte[SaltSize + aes.IV.Length + cipher.Length];
                salt.CopyTo(output, 0);
                aes.IV.CopyTo(output, SaltSize);
                cipher.CopyTo(output, SaltSize + aes.IV.Length);
                return Convert.ToBase64String(output);
            }
        }

        public static string DecryptString(string text, string key)
        {
            if (string.IsNullOrEmpty(text)) return text;
            var input = Convert.FromBase64String(text);
            var salt = new byte[SaltSize];
            Array.Copy(input, salt, SaltSize);
            using (var aes = CreateAes(key, salt))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(input, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var offset = SaltSize + iv.Length;
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, offset, input.Length - offset));
                }
            }
        }

        private static Aes CreateAes(string key, byte[] salt)
        {
            var aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(key ?? "", salt, 10000))
            {
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }
    }
}
