/*
 * Abstract toolstrip base that builds its items in a virtual OnInitialize and hands one NormeRel
 * editor to every command item it holds. Derived strips add items through the AddX helpers, which
 * set each item's Command and Name. Setting Editor afterwards pushes the editor down to all items
 * of the four command item types.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Localization;
using C1.Win.NormeRel.ToolStrips;

namespace C1.Win.NormeRel.ToolStrips
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    [global::System.ComponentModel.Designer(typeof(global::C1.Win.NormeRel.Design.NormeRelDesigner))]
    public abstract class NormeRelToolStripBase : ToolStrip
    {
        private NormeRel _editor;

        /// <summary>
        /// OnInitialize is virtual and called from here, so an override runs before any constructor
        /// body of the derived class. It must not rely on fields that the derived constructor sets.
        /// </summary>
        public NormeRelToolStripBase()
        {
            OnInitialize();
        }

        #region Properties
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Category("Behavior")]
        [C1Description("NormeRelToolStripBase.Editor", "Gets or sets the NormeRel control.")]
        public NormeRel Editor
        {
            get { return _editor; }
            // Only a change triggers the push, so assigning the same editor again does nothing.
            set
            {
                if (_editor != value)
                {
                    _editor = value;
                    ApplyEditorToItems();
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Hidden from the property grid because OnInitialize builds the items in code.
        /// </summary>
        [Browsable(false)]
        public override ToolStripItemCollection Items { get { return base.Items; } }
        #endregion

        #region Virtuals
        protected virtual void OnInitialize()
        { }
        #endregion

        #region Methods
        /// <summary>
        /// Setting Command before the item is added lets the item load its image and state. Name
        /// comes from the command, so adding the same command twice yields two items with the same
        /// Name.
        /// </summary>
        protected NormeRelToolStripButton AddButton(CommandButton command)
        {
            NormeRelToolStripButton button = new NormeRelToolStripButton();
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            button.Command = command;
            button.Name = command.ToString();
            Items.Add(button);
            return button;
        }
        protected NormeRelToolStripComboBox AddComboBox(CommandComboBox command)
        {
            NormeRelToolStripComboBox combo = new NormeRelToolStripComboBox();
            combo.Command = command;
            combo.Name = command.ToString();
            Items.Add(combo);
            return combo;
        }
        protected NormeRelToolStripColorPicker AddColorPicker(CommandColorPicker command)
        {
            NormeRelToolStripColorPicker picker = new NormeRelToolStripColorPicker();
            picker.Command = command;
            picker.Name = command.ToString();
            Items.Add(picker);
            return picker;
        }
        protected NormeRelToolStripSplitButton AddSplitButton(CommandSplitButton command)
        {
            NormeRelToolStripSplitButton button = new NormeRelToolStripSplitButton();
            button.Command = command;
            button.Name = command.ToString();
            Items.Add(button);
            return button;
        }

        /// <summary>
        /// Items added after the last Editor change get no editor until Editor changes again. Items
        /// of other types, such as separators, are skipped.
        /// </summary>
        private void ApplyEditorToItems()
        {
            foreach (ToolStripItem item in Items)
            {
                if (item is NormeRelToolStripButton)
                    ((NormeRelToolStripButton)item).Editor = _editor;

                if (item is NormeRelToolStripComboBox)
                    ((NormeRelToolStripComboBox)item).Editor = _editor;

                if (item is NormeRelToolStripColorPicker)
                    ((NormeRelToolStripColorPicker)item).Editor = _editor;

                if (item is NormeRelToolStripSplitButton)
                    ((NormeRelToolStripSplitButton)item).Editor = _editor;
            }
        }
        #endregion
    }
}
