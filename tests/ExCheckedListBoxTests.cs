/*
 * Uses xUnit facts to check ExCheckedListBox. A single click toggles an item. Checked items map to
 * the bits of the integer Value in both directions. Bits beyond the item count are kept. Item 31
 * is the sign bit. A DataSource fills the items. A bound Value is written back on validation.
 * OnForm adds numbered items and puts each list on a shown form before a test acts. ClickableList
 * sends raw left-button messages through WndProc.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CustomControls
{
    public class ExCheckedListBoxTests
    {
        /// <summary>
        /// Lets a test send the mouse messages of a left click on an item.
        /// </summary>
        class ClickableList : ExCheckedListBox
        {
            public void ClickItem(int index)
            {
                Rectangle r = GetItemRectangle(index);
                // Packs the point into lParam with y in the high 16 bits and x in the low 16. It
                // aims at mid-height, 20 pixels in from the item's left edge. For a rectangle at Y
                // 15 with height 15, y is 22.
                var at = (IntPtr)((r.Y + r.Height / 2) << 16 | (r.X + 20));
                // The button-down message carries wParam 1, the left-button flag; the button-up
                // message carries none.
                Message down = Message.Create(Handle, 0x201, (IntPtr)1, at);
                Message up = Message.Create(Handle, 0x202, IntPtr.Zero, at);
                // Calls WndProc directly, so the down and up messages reach the control in order
                // without a real mouse.
                WndProc(ref down);
                WndProc(ref up);
            }
        }

        public class Record
        {
            public string Name { get; set; }
            public int Flags { get; set; }
        }

        static T OnForm<T>(T list, int items) where T : ExCheckedListBox
        {
            // Items are the strings item0, item1 and onward; a count of 0 leaves the list empty
            // for a DataSource.
            list.Items.AddRange(Enumerable.Range(0, items).Select(i => (object)("item" + i)).ToArray());
            var form = new Form();
            form.Controls.Add(list);
            // The form becomes the list's Parent, which the binding test uses to call
            // ValidateChildren.
            form.Show();
            return list;
        }

        [Fact]
        public void SingleClickTogglesItem()
        {
            ClickableList list = OnForm(new ClickableList(), 3);
            list.ClickItem(1);
            Assert.True(list.GetItemChecked(1));
            list.ClickItem(1);
            Assert.False(list.GetItemChecked(1));
        }

        [Fact]
        public void ValueReadsCheckedItemsAsBits()
        {
            ExCheckedListBox list = OnForm(new ExCheckedListBox(), 3);
            list.SetItemChecked(0, true);
            list.SetItemChecked(2, true);
            Assert.Equal(5, list.Value);
        }

        [Fact]
        public void ValueChecksItemsFromBits()
        {
            ExCheckedListBox list = OnForm(new ExCheckedListBox(), 3);
            list.Value = 5;
            Assert.Equal(new[] { 0, 2 }, list.CheckedIndices.Cast<int>());
        }

        [Fact]
        public void BitsAboveItemCountSurvive()
        {
            ExCheckedListBox list = OnForm(new ExCheckedListBox(), 3);
            // 13 is binary 1101, so items 0 and 2 are checked and bit 3, which has no item, is
            // kept. Unchecking 0 and checking 1 gives 1110, which is 14.
            list.Value = 13;
            Assert.Equal(13, list.Value);
            list.SetItemChecked(0, false);
            list.SetItemChecked(1, true);
            Assert.Equal(14, list.Value);
        }

        [Fact]
        public void Item31IsSignBitAndLaterItemsNeverCount()
        {
            ExCheckedListBox list = OnForm(new ExCheckedListBox(), 34);
            // -1 has all 32 bits set, so item 31 is checked but item 32 is not.
            list.Value = -1;
            Assert.True(list.GetItemChecked(31));
            Assert.False(list.GetItemChecked(32));
            // int.MinValue sets only bit 31, and checking item 33 adds nothing to Value.
            list.Value = int.MinValue;
            list.SetItemChecked(33, true);
            Assert.Equal(int.MinValue, list.Value);
        }

        [Fact]
        public void DataSourceFillsItemsShownByDisplayMember()
        {
            ExCheckedListBox list = OnForm(new ExCheckedListBox(), 0);
            list.DataSource = new[] { new Record { Name = "Read" }, new Record { Name = "Write" } };
            list.DisplayMember = "Name";
            Assert.Equal(new[] { "Read", "Write" }, list.Items.Cast<object>().Select(list.GetItemText));
        }

        [Fact]
        public void BoundValueFollowsSourceAndWritesBackOnValidation()
        {
            ExCheckedListBox list = OnForm(new ExCheckedListBox(), 3);
            var record = new Record { Flags = 5 };
            // Binding pushes Flags 5 into Value at once, which checks items 0 and 2. Checking item
            // 1 then makes 7, and ValidateChildren writes that back to Flags.
            list.DataBindings.Add("Value", record, "Flags");
            Assert.Equal(new[] { 0, 2 }, list.CheckedIndices.Cast<int>());
            list.SetItemChecked(1, true);
            ((Form)list.Parent).ValidateChildren();
            Assert.Equal(7, record.Flags);
        }
    }
}
