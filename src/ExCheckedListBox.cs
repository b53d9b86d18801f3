/*
 * A CheckedListBox that checks an item with a single click and exposes all item check states as
 * one integer bit mask through Value, where item i owns the bit worth 2 to the power i. Reading
 * Value merges the current checks into the cached field, and writing it stores the mask and then
 * sets every item's check state from it. DisplayMember and DataSource pass straight through to the
 * base control, adding designer attributes so they appear in the Properties window.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace CustomControls
{
    [ToolboxBitmap(typeof(CheckedListBox))]
    public class ExCheckedListBox : CheckedListBox
    {

        /// <summary>
        /// Cached mask shared by both accessors; bits above the item count keep whatever was last
        /// written, because neither loop touches them.
        /// </summary>
        private int value = 0;

        public ExCheckedListBox()
            : base()
        {
            // One click toggles the check box instead of first selecting the row.
            CheckOnClick = true;
        }

        /// <summary>
        /// Attribute is used to display the Display Member property in VS .NET
        /// </summary>
        [Browsable(true),
        DefaultValue(""),
        TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
        Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
        typeof(System.Drawing.Design.UITypeEditor))]
        public new string DisplayMember
        {
            get
            {
                return base.DisplayMember;
            }
            set
            {
                base.DisplayMember = value;
            }
        }

        /// <summary>
        /// Attribute is used to display the Property in the Visual Studio .NET environment
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        [Browsable(true)]
        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;
            }
        }

        /// <summary>
        /// Attribute specifies that the value of this property can be changed at runtime and VS .NET will persist new value into the code.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        public int Value
        {
            get
            {
                try
                {
                    // Weight of item i, doubled after each item: 1, 2, 4, 8 and so on.
                    int curPowValue = 1;
                    // Проверка выбранных пунктов
                    for (int i = 0; i != this.Items.Count; i++)
                    {                        // Используем побитовую операцию
                        if (this.GetItemChecked(i))
                        {
                            value |= curPowValue;
                        }
                        else
                        {
                            // Clears the item's bit by subtraction only when it is set, so value 5
                            // with item 0 unchecked becomes 4.
                            if ((value & curPowValue) != 0)
                            {
                                value -= curPowValue;
                            }
                        }
                        curPowValue *= 2;
                    }
                }
                catch (ArgumentException)
                {
                    // Both handlers rethrow unchanged, so callers see the original exception and
                    // stack trace.
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
                return value;
            }
            set
            {
                // Storing the full mask first means a later read still returns the bits that have
                // no item.
                this.value = value;
                try
                {
                    int curPowValue = 1;
                    for (int i = 0; i != this.Items.Count; i++)
                    {                        // Используем побитовую операцию
                        // For value 5 (binary 101), items 0 and 2 are checked and item 1 is
                        // unchecked.
                        if ((this.value & curPowValue) != 0)
                        {
                            this.SetItemCheckState(i, System.Windows.Forms.CheckState.Checked);
                        }
                        else
                        {
                            this.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
                        }
                        curPowValue *= 2;
                    }
                }
                catch (ArgumentException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
