/*
 * Keeps a CheckedListBox in step with a StringCollection: each change is made to the collection
 * first, then the list box is rebuilt from it with every item unchecked.
 */
using System.Collections.Specialized;

namespace ValraRix.Forms
{
    public class CheckedListBoxBinder
    {
        private StringCollection settingsStrCollection;
        private System.Windows.Forms.CheckedListBox checkedListBox;

        /// <summary>
        /// A null collection is replaced by a new one and written back through ref, so the caller's
        /// variable and this binder share the same collection.
        /// </summary>
        public CheckedListBoxBinder(ref StringCollection settingsStrCollectionPar, System.Windows.Forms.CheckedListBox checkedListBoxPar)
        {
            if (settingsStrCollectionPar == null) 
                settingsStrCollectionPar = new StringCollection();

            settingsStrCollection = settingsStrCollectionPar;
            checkedListBox = checkedListBoxPar;
            SetCheckListFromSettings();
        }

        public void AddItem(string itemString)
        {
            settingsStrCollection.Add(itemString);
            SetCheckListFromSettings();
        }

        public void RemoveSelectedItem()
        {
            if (checkedListBox.SelectedItem != null)
            {
                // The selected index is used as the collection index, which holds because the list
                // is always rebuilt in collection order.
                settingsStrCollection.RemoveAt(checkedListBox.SelectedIndex);
                SetCheckListFromSettings();
            }
        }
        public void RemoveAllItems()
        {
            settingsStrCollection.Clear();
            SetCheckListFromSettings();
        }
        private void SetCheckListFromSettings()
        {
            checkedListBox.Items.Clear();
            for (int i = 0; i < settingsStrCollection.Count; i++)
            {
                checkedListBox.Items.Add(settingsStrCollection[i], false);
            }
            // An empty list box is disabled, and adding any item enables it again.
            if (checkedListBox.Items.Count == 0)
            {
                checkedListBox.Enabled = false;
            }
            else
            {
                checkedListBox.Enabled = true;
            }
        }
    }
}
