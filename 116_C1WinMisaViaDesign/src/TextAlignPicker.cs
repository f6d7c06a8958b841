/*
 * Drop-down list for picking an Alignment value; the getter and setter convert between the
 * selected item and that type.
 */
using System.Drawing.Design;
using SmartAssembly.Attributes;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class TextAlignPicker : ComboBox
    {
        public TextAlignPicker()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public Alignment Value
        {
            get
            {
                // With nothing selected, the getter returns the Alignment default.
                if (this.SelectedItem == null)
                    return default(Alignment);
                return (Alignment)this.SelectedItem;
            }
            set
            {
                // The items are added only once, on the first set, as Alignment values 0 through
                // 4.
                if (this.Items.Count == 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        this.Items.Add((Alignment)i);
                    }
                }
                this.SelectedItem = value;
            }
        }
    }
}
