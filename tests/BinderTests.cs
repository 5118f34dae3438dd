/*
 * xUnit tests that drive CheckedListBoxBinder and ExtensionsGroupBinder against real
 * CheckedListBox controls and two StringCollection fields passed by ref. After each step they
 * check both the collections and the list items. xUnit makes a new instance for each test, so the
 * fields start null unless a test fills them first. The group tests pin down the stored layout:
 * each group is its name, then its extensions, then the name followed by "GroupDelimiter".
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using ValraRix.Forms;
using Xunit;

namespace ValraRix.Forms.Tests
{
    public class BinderTests
    {
        /// <summary>
        /// Left null here; the binders assign them through ref, and the tests assert that they are
        /// no longer null.
        /// </summary>
        private StringCollection extensions;
        private StringCollection groups;
        private readonly CheckedListBox extensionsList = new CheckedListBox();
        private readonly CheckedListBox groupsList = new CheckedListBox();

        /// <summary>
        /// Adds the extensions unchecked before building the group binder over the same list box,
        /// since groups are made from checked extensions. With no items, the extension list stays
        /// empty.
        /// </summary>
        private ExtensionsGroupBinder MakeGroupBinder(params string[] extensionItems)
        {
            CheckedListBoxBinder binder = new CheckedListBoxBinder(ref extensions, extensionsList);
            foreach (string item in extensionItems)
                binder.AddItem(item);
            return new ExtensionsGroupBinder(extensionsList, groupsList, ref groups);
        }

        [Fact]
        public void ExtensionListAddsRemovesAndClears()
        {
            CheckedListBoxBinder binder = new CheckedListBoxBinder(ref extensions, extensionsList);
            // Building the binder makes the collection and leaves the still-empty list disabled.
            Assert.NotNull(extensions);
            Assert.False(extensionsList.Enabled);

            binder.AddItem(".png");
            binder.AddItem(".jpg");
            binder.AddItem(".gif");
            // Items keep the order they were added in, and a new item starts unchecked.
            Assert.Equal(new[] { ".png", ".jpg", ".gif" }, extensionsList.Items.Cast<string>().ToArray());
            Assert.Equal(3, extensions.Count);
            Assert.Empty(extensionsList.CheckedItems);
            Assert.True(extensionsList.Enabled);

            // Selecting index 1 picks ".jpg", which must leave both the collection and the list.
            extensionsList.SelectedIndex = 1;
            binder.RemoveSelectedItem();
            Assert.Equal(new[] { ".png", ".gif" }, extensions.Cast<string>().ToArray());
            Assert.Equal(new[] { ".png", ".gif" }, extensionsList.Items.Cast<string>().ToArray());

            binder.RemoveAllItems();
            Assert.Empty(extensions);
            Assert.Empty(extensionsList.Items);
            // Clearing disables the list again, as it was at construction.
            Assert.False(extensionsList.Enabled);
        }

        [Fact]
        public void RemoveSelectedItemWithNothingSelectedRemovesNothing()
        {
            CheckedListBoxBinder binder = new CheckedListBoxBinder(ref extensions, extensionsList);
            binder.AddItem(".png");
            // No item is selected, so SelectedIndex is -1 and the call must leave the one item in
            // place.
            binder.RemoveSelectedItem();
            Assert.Single(extensions);
            Assert.Single(extensionsList.Items);
        }

        [Fact]
        public void GroupsAreMadeListedDeletedAndCleared()
        {
            ExtensionsGroupBinder binder = MakeGroupBinder(".png", ".txt", ".jpg");
            Assert.NotNull(groups);
            // Checking indexes 0 and 2 ticks ".png" and ".jpg" and skips ".txt", so the group
            // keeps the checked items in list order.
            extensionsList.SetItemChecked(0, true);
            extensionsList.SetItemChecked(2, true);
            binder.MakeNewGroup("img");
            // The group is stored as a flat run: name, each extension, then name plus
            // "GroupDelimiter".
            Assert.Equal(new[] { "img", ".png", ".jpg", "imgGroupDelimiter" }, groups.Cast<string>().ToArray());
            Assert.Equal(new[] { "img" }, groupsList.Items.Cast<string>().ToArray());
            Assert.True(groupsList.Enabled);
            // groupLst holds the parsed form, with the name and the extensions without the
            // delimiter.
            Assert.Equal("img", binder.groupLst[0].name);
            Assert.Equal(new[] { ".png", ".jpg" }, binder.groupLst[0].extensions);

            binder.DeleteGroup("img");
            // Deleting the only group empties the collection and the list and disables the list.
            Assert.Empty(groups);
            Assert.Empty(groupsList.Items);
            Assert.False(groupsList.Enabled);

            binder.MakeNewGroup("img");
            binder.RemoveAllGroups();
            Assert.Empty(groups);
            Assert.Empty(binder.groupLst);
        }

        [Fact]
        public void MakeNewGroupWithNothingCheckedWritesNothing()
        {
            ExtensionsGroupBinder binder = MakeGroupBinder(".png");
            binder.MakeNewGroup("img");
            // With nothing checked, MakeNewGroup adds no entry at all, not even the name or
            // delimiter.
            Assert.Empty(groups);
        }

        [Fact]
        public void DeleteGroupLeavesTheOtherGroups()
        {
            // Filled before MakeGroupBinder, so the group binder receives this existing collection
            // by ref instead of making an empty one.
            groups = new StringCollection();
            groups.AddRange(new[] { "img", ".png", "imgGroupDelimiter", "doc", ".txt", ".md", "docGroupDelimiter", "web", ".html", "webGroupDelimiter" });
            ExtensionsGroupBinder binder = MakeGroupBinder();
            binder.DeleteGroup("doc");
            // Only the run from "doc" to "docGroupDelimiter" goes, and the groups before and after
            // keep their order.
            Assert.Equal(new[] { "img", ".png", "imgGroupDelimiter", "web", ".html", "webGroupDelimiter" }, groups.Cast<string>().ToArray());
            Assert.Equal(new[] { "img", "web" }, groupsList.Items.Cast<string>().ToArray());
        }

        [Fact]
        public void SetCheckListFromSettingsReadsGroupsLaidOutByHand()
        {
            groups = new StringCollection();
            groups.AddRange(new[] { "img", ".png", ".jpg", "imgGroupDelimiter", "doc", ".txt", "docGroupDelimiter" });
            ExtensionsGroupBinder binder = MakeGroupBinder();
            // The collection was laid out by hand, and this call turns it into list items and
            // groupLst entries.
            binder.SetCheckListFromSettings();
            Assert.Equal(new[] { "img", "doc" }, groupsList.Items.Cast<string>().ToArray());
            Assert.True(groupsList.Enabled);
            Assert.Equal(2, binder.groupLst.Count);
            Assert.Equal(new[] { ".png", ".jpg" }, binder.groupLst[0].extensions);
            Assert.Equal("doc", binder.groupLst[1].name);
            Assert.Equal(new[] { ".txt" }, binder.groupLst[1].extensions);
        }
    }
}
