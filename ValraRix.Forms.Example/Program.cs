/*
 * A Windows Forms window that wires a text box, two checked list boxes and a label to the two
 * binders. The left list holds extensions, and the right list holds groups made from the
 * extensions checked on the left. The extension binder is built first, and the group binder gets
 * its list box so it can read which items are checked. Each button forwards to one binder method,
 * with the text box supplying new extensions and group names. Selecting a group shows its
 * extensions in the label.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace ValraRix.Forms.Example
{
    public class ExampleForm : Form
    {
        // Both collections start null; the binders make them and hand them back by ref.
        private StringCollection extensions;
        private StringCollection groups;
        private CheckedListBoxBinder extensionsBinder;
        private ExtensionsGroupBinder groupsBinder;

        public ExampleForm()
        {
            Text = "ValraRix.Forms example";
            ClientSize = new System.Drawing.Size(420, 330);
            TextBox textBox = new TextBox { Left = 10, Top = 10, Width = 190 };
            // CheckOnClick lets one click tick an extension, and the ticked extensions are what
            // MakeNewGroup puts in a group.
            CheckedListBox extensionsList = new CheckedListBox { Left = 10, Top = 40, Width = 190, Height = 160, CheckOnClick = true };
            CheckedListBox groupsList = new CheckedListBox { Left = 220, Top = 40, Width = 190, Height = 160 };
            Label groupLabel = new Label { Left = 10, Top = 300, Width = 400 };

            extensionsBinder = new CheckedListBoxBinder(ref extensions, extensionsList);
            groupsBinder = new ExtensionsGroupBinder(extensionsList, groupsList, ref groups);
            // Loads whatever the groups collection holds into the right list and groupLst, as the
            // tests do after building the binder.
            groupsBinder.SetCheckListFromSettings();

            groupsList.SelectedIndexChanged += (s, e) =>
            {
                // SelectedIndex is -1 when nothing is selected. The index is used directly into
                // groupLst, which relies on groupLst holding the groups in the same order as the
                // list items.
                if (groupsList.SelectedIndex >= 0)
                    groupLabel.Text = string.Join(" ", groupsBinder.groupLst[groupsList.SelectedIndex].extensions);
            };

            Controls.AddRange(new Control[] { textBox, extensionsList, groupsList, groupLabel });
            AddButton("Add", 10, 210, () => extensionsBinder.AddItem(textBox.Text));
            AddButton("Remove", 10, 240, () => extensionsBinder.RemoveSelectedItem());
            AddButton("Remove all", 10, 270, () => extensionsBinder.RemoveAllItems());
            AddButton("Make group", 220, 210, () => groupsBinder.MakeNewGroup(textBox.Text));
            AddButton("Delete group", 220, 240, () =>
            {
                // SelectedItem is null when no group is selected, and DeleteGroup looks the group
                // up by its name.
                if (groupsList.SelectedItem != null)
                    groupsBinder.DeleteGroup((string)groupsList.SelectedItem);
            });
            AddButton("Remove all groups", 220, 270, () => groupsBinder.RemoveAllGroups());
        }

        /// <summary>
        /// Each button is 190 wide and runs the given action on Click; the lambdas capture the
        /// controls made in the constructor.
        /// </summary>
        private void AddButton(string text, int left, int top, Action action)
        {
            Button button = new Button { Text = text, Left = left, Top = top, Width = 190 };
            button.Click += (s, e) => action();
            Controls.Add(button);
        }

        /// <summary>
        /// Windows Forms needs the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}
