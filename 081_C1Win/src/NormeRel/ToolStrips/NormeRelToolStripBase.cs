/*
 * Abstract tool strip that derived strips fill with command-bound items through the protected Add
 * helpers, usually from an OnInitialize override. Each helper creates one item, binds it to its
 * command, names it with the command's ToString text and appends it to Items. Setting Editor
 * copies the same editor onto every item of the four known item types, and each item then tracks
 * and drives that editor on its own. A static constructor registers an extra type description
 * provider for all objects once, before the first strip is built.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using C1.Win.Localization;

namespace C1.Win.NormeRel.ToolStrips
{
	[ToolboxItem(false)]
	[Designer("C1.Win.NormeRel.Design.NormeRelDesigner, C1.Win.NormeRel.4.Design")]
	public abstract class NormeRelToolStripBase : ToolStrip
	{
		/// <summary>
		/// Held here only so it can be copied onto the items; the strip itself never calls into the
		/// editor.
		/// </summary>
		private NormeRel _editor;

		static NormeRelToolStripBase()
		{
			// Registers the provider for object, and so for every type, passing it the provider
			// that was in effect for object before this call.
			TypeDescriptor.AddProvider(new Internal.DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		public NormeRelToolStripBase()
		{
			// Called from the base constructor, so an override runs before the derived class's
			// constructor body, and the items it adds exist before Editor can be set.
			OnInitialize();
		}

		#region Overriden

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Category(typeof(Strings), "Behavior")]
		[C1Description(typeof(Strings), "NormeRelToolStripBase.Editor", "Gets or sets the NormeRel control.")]
		public NormeRel Editor
		{
			get { return _editor; }
			set
			{
				// Skipping an unchanged value avoids pushing the editor again, which would make
				// each item detach and reattach its editor handlers.
				if (_editor != value)
				{
					_editor = value;

					// Only the items present now receive the editor; items added later keep their
					// own editor until Editor changes again.
					UpdateItemsEditor();
				}
			}
		}

		/// <summary>
		/// The override only hides the collection from the property grid; it returns the base
		/// collection unchanged.
		/// </summary>
		[Browsable(false)]
		public override ToolStripItemCollection Items
		{
			get { return base.Items; }
		}

		protected virtual void OnInitialize()
		{
		}

		#endregion

		#region Public methods

		protected NormeRelToolStripButton AddButton(CommandButton command)
		{
			NormeRelToolStripButton button = new NormeRelToolStripButton();
			// Only buttons are set to show just their image; the other Add helpers keep the item's
			// default display style.
			button.DisplayStyle = ToolStripItemDisplayStyle.Image;
			button.Command = command;
			button.Name = command.ToString();
			Items.Add(button);
			return button;
		}

		protected NormeRelToolStripComboBox AddComboBox(CommandComboBox command)
		{
			NormeRelToolStripComboBox box = new NormeRelToolStripComboBox();
			box.Command = command;
			box.Name = command.ToString();
			Items.Add(box);
			return box;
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

		#endregion

		#region Private methods

		private void UpdateItemsEditor()
		{
			// Items of any other type, such as separators, are left untouched.
			foreach (ToolStripItem item in Items)
			{
				if (item is NormeRelToolStripButton)
				{
					((NormeRelToolStripButton) item).Editor = _editor;
				}
				if (item is NormeRelToolStripComboBox)
				{
					((NormeRelToolStripComboBox)item).Editor = _editor;
				}
				if (item is NormeRelToolStripColorPicker)
				{
					((NormeRelToolStripColorPicker) item).Editor = _editor;
				}
				if (item is NormeRelToolStripSplitButton)
				{
					((NormeRelToolStripSplitButton)item).Editor = _editor;
				}
			}
		}

		#endregion
	}
}
