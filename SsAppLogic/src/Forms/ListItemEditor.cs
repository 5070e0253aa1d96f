/*
 * Turns a supplied list box and its add, edit and delete buttons into an editor for a list of
 * distinct string tokens. The constructor hooks the click handlers. Add and edit open
 * FormSingleEdit and keep the result only after OK and checkToken, which rejects empty text and
 * matches against existing items. Delete removes the selected item after a yes/no prompt.
 */
using System;
using System.Windows.Forms;

namespace SsAppLogic.Forms
{
    public class ListItemEditor
    {
        AppLogic Logic;
        bool IgnoreCase;
        ListBox listBox;
        Button btnAdd, btnEdit, btnDelete;
        string Caption, Guidance, Note;

        public ListItemEditor(AppLogic logic, bool ignore_case, ListBox list, Button add, Button edit, Button delete, string caption, string guide, string note)
        {
            Logic = logic;
            IgnoreCase = ignore_case;
            listBox = list;
            btnAdd = add;
            btnEdit = edit;
            btnDelete = delete;
            btnAdd.Click += onAdd;
            btnEdit.Click += onEdit;
            btnDelete.Click += onDelete;
            Caption = caption;
            Guidance = guide;
            Note = note;
        }

        /// <summary>
        /// Detaches the three handlers that the constructor attached.
        /// </summary>
        ~ListItemEditor()
        {
            btnAdd.Click -= onAdd;
            btnEdit.Click -= onEdit;
            btnDelete.Click -= onDelete;
        }

        /// <summary>
        /// Shows a message and returns false for null or empty text, or for any existing item equal
        /// to the token; with IgnoreCase true, "Foo" is rejected when "foo" is listed.
        /// </summary>
        bool checkToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                MessageBox.Show(Logic.tr("Invalid token - empty -"), Logic.Title, MessageBoxButtons.OK);
                return false;
            }
            foreach (object w in listBox.Items)
            {
                // Each item is cast to string, so the list must hold only strings or this cast
                // throws.
                if (string.Compare((string)w, token, IgnoreCase) == 0)
                {
                    MessageBox.Show(Logic.tr("Invalid token - already exist -"), Logic.Title, MessageBoxButtons.OK);
                    return false;
                }
            }
            return true;
        }

        void onAdd(object sender, EventArgs e)
        {
            // Opens with empty initial text; an invalid word is dropped, not reopened for
            // correction.
            FormSingleEdit form = new FormSingleEdit(Logic, Caption, Guidance, Note, "");
            if(form.ShowDialog() == DialogResult.OK)
            {
                string word = form.Word;
                if (checkToken(word))
                {
                    listBox.Items.Add(word);
                }
            }
        }

        void onEdit(object sender, EventArgs e)
        {
            int index = listBox.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, so this check makes the button do
            // nothing then.
            if (0 <= index && index < listBox.Items.Count)
            {
                FormSingleEdit form = new FormSingleEdit(Logic, Caption, Guidance, Note, listBox.Items[index].ToString());
                if (form.ShowDialog() == DialogResult.OK)
                {
                    string word = form.Word;
                    // The entry is no duplicate of itself, so changing only its case is taken.
                    if (string.Compare((string)listBox.Items[index], word, IgnoreCase) == 0 || checkToken(word))
                    {
                        listBox.Items[index] = word;
                    }
                }
            }
        }

        void onDelete(object sender, EventArgs e)
        {
            int index = listBox.SelectedIndex;
            if (0 <= index && index < listBox.Items.Count)
            {
                string token = listBox.Items[index].ToString();
                // A translated prompt must keep the {0} placeholder, which is filled with the
                // token text.
                if (MessageBox.Show(string.Format(Logic.tr("Are you sure to delete the token [{0}] ?"), token), Logic.Title, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    listBox.Items.RemoveAt(index);
                }
            }
        }
    }
}
