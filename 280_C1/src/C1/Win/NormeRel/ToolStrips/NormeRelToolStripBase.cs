/*
 * Abstract ToolStrip that derived toolstrips fill with command-bound items through the Add
 * helpers, typically from an OnInitialize override. It forwards one NormeRel editor to those
 * items. Setting Editor to a different value stores it and hands it to every item of the four
 * known item types. Items added after Editor is set get no editor until Editor changes again.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.NormeRel.Design;
using C1.Win.Localization;

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>
    /// Base class for toolstrip that controls the <see cref="NormeRel"/> control.
    /// </summary>
    [Designer(typeof(NormeRelDesigner))]
    [ToolboxItem(false)]
    public abstract class NormeRelToolStripBase : ToolStrip
    {
        /// <summary>
        /// Backing field for Editor, which _Update copies onto the items.
        /// </summary>
        private NormeRel editor;

        #region Construction
        /// <summary>
        /// Creates the object with base initialization.
        /// </summary>
		public NormeRelToolStripBase()
		{
            // OnInitialize is virtual and is called from the base constructor. An override
            // therefore runs before the derived constructor body has run.
            OnInitialize();
		}
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the <see cref="NormeRel"/> control.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRelToolStripBase.Editor",
        "Gets or sets the NormeRel control.")]
        public NormeRel Editor
        {
            get
            {
                return editor;
            }
            set
            {
                // Assigning the same editor again is ignored and does not re-push it to the items.
                // Assigning null passes null to every known item.
                if (editor != value)
                {
                    editor = value;
                    _Update();
                }
            }
        }
        /// <summary>
        /// Hidden from the property grid; it returns the base collection unchanged.
        /// </summary>
        [Browsable(false)]
        public override ToolStripItemCollection Items
        {
            get
            {
                return base.Items;
            }
        }
        #endregion

        #region Protected functions
        protected virtual void OnInitialize() { }

        /// <summary>
        /// Creates an image-only button bound to the command, names it after the enum value and
        /// appends it. The editor is not set here.
        /// </summary>
        protected NormeRelToolStripButton AddButton(CommandButton command)
        {
            NormeRelToolStripButton button = new NormeRelToolStripButton();
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            button.Command = command;
            button.Name = command.ToString();
            this.Items.Add(button);
            return button;
        }
        protected NormeRelToolStripComboBox AddComboBox(CommandComboBox command)
        {
            NormeRelToolStripComboBox combo = new NormeRelToolStripComboBox();
            combo.Command = command;
            combo.Name = command.ToString();
            this.Items.Add(combo);
            return combo;
        }
        protected NormeRelToolStripColorPicker AddColorPicker(CommandColorPicker command)
        {
            NormeRelToolStripColorPicker colorPicker = new NormeRelToolStripColorPicker();
            colorPicker.Command = command;
            colorPicker.Name = command.ToString();
            this.Items.Add(colorPicker);
            return colorPicker;
        }
        /// <summary>
        /// The split button's editor is set only by a later change of Editor, as for the other Add
        /// helpers.
        /// </summary>
        protected NormeRelToolStripSplitButton AddSplitButton(CommandSplitButton command)
        {
            NormeRelToolStripSplitButton splitButton = new NormeRelToolStripSplitButton();
            splitButton.Command = command;
            splitButton.Name = command.ToString();
            this.Items.Add(splitButton);
            return splitButton;
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Tests each item against the four item types and sets its Editor. Items of other types,
        /// such as separators, are left untouched.
        /// </summary>
        private void _Update()
        {
            foreach (ToolStripItem item in this.Items)
            {
                if (item is NormeRelToolStripButton)
                    ((NormeRelToolStripButton)item).Editor = editor;
                if (item is NormeRelToolStripComboBox)
                    ((NormeRelToolStripComboBox)item).Editor = editor;
                if (item is NormeRelToolStripColorPicker)
                    ((NormeRelToolStripColorPicker)item).Editor = editor;
                if (item is NormeRelToolStripSplitButton)
                    ((NormeRelToolStripSplitButton)item).Editor = editor;
            }
        }
        #endregion
    }
}
