using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	#region NormeRelToolStripBase

	/// <summary>
	/// Represents the base class for toolbars in a NormeRel control.
	/// </summary>
	[Designer(typeof(C1.Win.NormeRel.Design.NormeRelDesigner))]
	[ToolboxItem(false)]
	public abstract class NormeRelToolStripBase : ToolStrip
	{
        #region constructors

		/// <summary>
		/// Creates an instance of NormeRelToolStripBase object.
		/// </summary>
		public NormeRelToolStripBase()
		{
			// Runs from the base constructor, before any derived constructor body. Overrides must
			// not rely on fields that a derived constructor sets.
			OnInitialize();
		}

        #endregion constructors

        #region properties

		/// <summary>
		/// Gets or sets the NormeRel control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1.Win.Localization.C1Category(typeof(C1.Win.NormeRel.Strings), "Behavior")]
		[Browsable(true)]
		[C1.Win.Localization.C1Description( typeof( C1.Win.NormeRel.Strings ), "NormeRelToolStripBase.Editor", "Gets or sets the NormeRel control." )]
		public NormeRel Editor
		{
			get
			{
				return this.editor;
			}
			set
			{
				// The editor is pushed only to items present at this moment. Items added
				// afterwards keep a null editor until Editor changes again.
				if( this.editor != value )
				{
					this.editor = value;
					initControls();
				}
			}
		}

		/// <summary>
		/// Gets the collection of toolbar items.
		/// </summary>
		[Browsable( false )]
		public override System.Windows.Forms.ToolStripItemCollection Items
		{
			get
			{
				return base.Items;
			}
		}

        #endregion  properties

        #region methods

		/// <summary>
		/// Executed when the control has been initialized. 
		/// </summary>
		protected virtual void OnInitialize()
		{
		}


		/// <summary>
		/// Adds a button to the toolbar for the specified command.
		/// </summary>
		/// <param name="command">Specifies a command from the <see cref="CommandButton"/> enumeration.</param>
		/// <returns>NormeRelToolStripButton object.</returns>
		protected NormeRelToolStripButton AddButton( CommandButton command )
		{
			// The button's Command is set before it is added, so it is initialized before the
			// toolbar holds it. Its Editor stays unset until initControls runs.
			NormeRelToolStripButton button = new NormeRelToolStripButton();
			button.DisplayStyle = ToolStripItemDisplayStyle.Image;
			button.Command = command;
			// The name comes from the command, so two buttons for the same command share a name.
			button.Name = command.ToString();
			this.Items.Add( button );
			return button;
		}

		/// <summary>
		/// Adds a combobox to the toolbar for the specified command.
		/// </summary>
		/// <param name="command">Specifies a command from the <see cref="CommandComboBox"/> enumeration.</param>
		/// <returns>NormeRelToolStripComboBox object.</returns>
		protected NormeRelToolStripComboBox AddComboBox( CommandComboBox command )
		{
			NormeRelToolStripComboBox comboBox = new NormeRelToolStripComboBox();
			comboBox.Command = command;
			comboBox.Name = command.ToString();
			this.Items.Add( comboBox );
			return comboBox;
		}

		/// <summary>
		/// Adds a color picker to the toolbar for the specified command.
		/// </summary>
		/// <param name="command">Specifies a command from the <see cref="CommandColorPicker"/> enumeration.</param>
		/// <returns>NormeRelToolStripColorPicker object.</returns>		
		protected NormeRelToolStripColorPicker AddColorPicker( CommandColorPicker command )
		{
			NormeRelToolStripColorPicker colorPicker = new NormeRelToolStripColorPicker();
			colorPicker.Command = command;
			colorPicker.Name = command.ToString();
			this.Items.Add( colorPicker );
			return colorPicker;
		}

		/// <summary>
		/// Adds a split button to the toolstrip for the specified command.
		/// </summary>
		/// <param name="command">Specifies a command from the <see cref="CommandSplitButton"/> enumeration.</param>
		/// <returns>NormeRelToolStripSplitButton object.</returns>
		protected NormeRelToolStripSplitButton AddSplitButton( CommandSplitButton command )
		{
			NormeRelToolStripSplitButton splitButton = new NormeRelToolStripSplitButton();
			splitButton.Command = command;
			splitButton.Name = command.ToString();
			this.Items.Add( splitButton );
			return splitButton;
		}

		/// <summary>
		/// Uses type tests rather than a common interface. An item of any other type is skipped.
		/// </summary>
		private void initControls()
		{
			foreach( ToolStripItem item in Items )
			{
				if( item is NormeRelToolStripButton )
					((NormeRelToolStripButton)item).Editor = this.editor;
				if( item is NormeRelToolStripComboBox )
					((NormeRelToolStripComboBox)item).Editor = this.editor;
				if( item is NormeRelToolStripColorPicker )
					((NormeRelToolStripColorPicker)item).Editor = this.editor;
				if( item is NormeRelToolStripSplitButton )
					((NormeRelToolStripSplitButton)item).Editor = this.editor;
			}
		}
		#endregion methods

		#region fields
		/// <summary>
		/// The member is used for storing the NormeRel instance.
		/// </summary>
		NormeRel editor;
		#endregion
	}

	#endregion


}
