// Stand-in for the maker's Seal.STranslator library, which is not in this repository: looks up the
// translation of English texts in an XML table such as
//   <translations><group name="FormMain"><text src="Start">...</text></group><text src="Error">...</text></translations>
// where texts outside a group apply everywhere and a group's texts apply to the form of that name.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Seal.STranslator
{
    public enum ELocale
    {
        English,
        Japanese
    }

    public static class Translator
    {
        public static uint GetLcid(ELocale locale)
        {
            return locale == ELocale.Japanese ? 1041u : 1033u;
        }
    }

    public class XmlTranslator
    {
        private readonly Dictionary<string, Dictionary<string, string>> Groups = new Dictionary<string, Dictionary<string, string>>();
        private readonly Stack<string> OpenGroups = new Stack<string>();

        public XmlTranslator(StreamReader reader)
        {
            Include(reader);
        }

        /// <summary>
        /// Adds the table in reader; an entry already known is replaced.
        /// </summary>
        public bool Include(StreamReader reader)
        {
            var root = XDocument.Load(reader).Root;
            if (root == null) return false;
            foreach (var text in root.Descendants("text"))
            {
                var group = text.Parent == root ? "" : (string)text.Parent.Attribute("name") ?? "";
                if (!Groups.TryGetValue(group, out var table)) Groups[group] = table = new Dictionary<string, string>();
                table[(string)text.Attribute("src") ?? ""] = text.Value;
            }
            return true;
        }

        public void beginGroup(string name)
        {
            OpenGroups.Push(name ?? "");
        }

        public void endGroup()
        {
            if (OpenGroups.Count > 0) OpenGroups.Pop();
        }

        public string tr(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            foreach (var group in OpenGroups)
            {
                if (Groups.TryGetValue(group, out var table) && table.TryGetValue(text, out var found)) return found;
            }
            return Groups.TryGetValue("", out var common) && common.TryGetValue(text, out var value) ? value : text;
        }

        /// <summary>
        /// Translates the texts of the form, of every control on it and of list columns, but not what
        /// text boxes and lists hold, which is the user's.
        /// </summary>
        public void tr_controls(Form form)
        {
            form.Text = tr(form.Text);
            translate(form.Controls);
        }

        private void translate(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (!(control is TextBoxBase || control is ListControl)) control.Text = tr(control.Text);
                if (control is ListView list)
                {
                    foreach (ColumnHeader column in list.Columns) column.Text = tr(column.Text);
                }
                translate(control.Controls);
            }
        }
    }
}
