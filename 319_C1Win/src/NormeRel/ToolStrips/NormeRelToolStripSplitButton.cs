using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
	#region NormeRelToolStripSplitButton
	/// <summary>
	/// Represents a split button on a toolstrip that executes a command of the associated <see cref="NormeRel"/> control.
	/// </summary> 
	[ToolboxItem( false )]
	public class NormeRelToolStripSplitButton : ToolStripSplitButton
	{
		#region Properties
		/// <summary>
		/// Gets or sets the button type from the <see cref="CommandSplitButton"/> enumeration.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public CommandSplitButton Command
		{
			get
			{
				return this.command;
			}
			set
			{
				// Setting the same command again is ignored, so the drop-down is not rebuilt
				// needlessly.
				if( this.command != value )
				{
					this.command = value;
					OnCommandChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="NormeRel"/> control associated with the button.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Browsable( true )]
		public NormeRel Editor
		{
			get
			{
				return this.editor;
			}
			set
			{
				if( this.editor != value )
				{
					// Unsubscribes while the field still refers to the old editor, so its events
					// stop reaching this button.
					OnEditorChanging();
					this.editor = value;
					OnEditorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the split button is checked.
		/// </summary>
		[Browsable( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[DefaultValue( false )]
		public bool Checked
		{ 
			get
			{
				return isChecked;
			}
			// Only repaints. The drop-down state is set separately by SplitButtonAdapter.Update.
			set
			{
				isChecked = value;
				Invalidate();
			}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// This method called when Command property of the button is changed
		/// </summary>
		protected virtual void OnCommandChanged()
		{
			this.InitCommand();
			this.updateButton();
		}

		/// <summary>
		///  this method called when Editor property of the button is about to change
		/// </summary>
		protected virtual void OnEditorChanging()
		{
			unsubscribeEditorEvents();
		}

		/// <summary>
		/// this method called when Editor property of the button is changed
		/// </summary>
		protected virtual void OnEditorChanged()
		{
			subscribeEditorEvents();
			this.updateButton();
		}
		#endregion

		#region Overrides
		/// <summary>
		/// This method called when split button on a toolstrip is clicked 
		/// </summary>
		/// <param name="e"></param>
		protected override void OnButtonClick( EventArgs e )
		{
			base.OnButtonClick( e );
			// Performs the action after the base raises ButtonClick, so handlers see the state as
			// it was before the toggle.
			SplitButtonAdapter.DoAction( this.editor, this, null, this.command );
		}

		/// <summary>
		/// This method called when item from split button drop down menu is clicked 
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDropDownItemClicked( ToolStripItemClickedEventArgs e )
		{
			base.OnDropDownItemClicked( e );
			// Separators and other non-menu items trigger no action.
			if( e.ClickedItem is ToolStripMenuItem )
				SplitButtonAdapter.DoAction( this.editor, this, e.ClickedItem as ToolStripMenuItem, this.command );
		}

		/// <summary>
		/// This method called when the split button painting is needed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint( PaintEventArgs e )
		{
			// The checked background is drawn before base.OnPaint, so the image and arrow are
			// painted on top of it.
			if ( isChecked )
			{
				Graphics g = e.Graphics;
				Rectangle rectangle4 = new Rectangle( Point.Empty, this.Size );

				this.RenderButtonChecked( g, rectangle4 );
			
				// Width and height are reduced by 1 because DrawRectangle includes the far edge.
				// Without this, the right and bottom lines would fall outside the item.
				using( Pen borderPen = new Pen( ColorTable.ButtonSelectedBorder ) )
					g.DrawRectangle( borderPen, rectangle4.X, rectangle4.Y, rectangle4.Width - 1, rectangle4.Height - 1 );
			}
			base.OnPaint (e);
		}
		#endregion

		#region Impementation
		// initialize split button
		void InitCommand()
		{
			SplitButtonAdapter.Init( this, this.command );
		}

		// clear event handlers
		void unsubscribeEditorEvents()
		{
			if( this.editor != null )
			{
				this.editor.SelectionChanged -= new EventHandler( OnSelectionChanged );
				this.editor.DocumentChanged -= new EventHandler( OnDocumentChanged );
				this.editor.ModeChanged -= new EventHandler( OnModeChanged );
			}
		}

		// set event handlers
		void subscribeEditorEvents()
		{
			if( this.editor != null )
			{
				this.editor.SelectionChanged += new EventHandler( OnSelectionChanged );
				this.editor.DocumentChanged += new EventHandler( OnDocumentChanged );
				this.editor.ModeChanged += new EventHandler( OnModeChanged );
			}
		}

		/// <summary>
		/// This method called when selection of the editor is changed
		/// </summary>
		private void OnSelectionChanged( object sender, EventArgs e )
		{
			this.updateButton();
		}

		/// <summary>
		/// This method called when document of the editor is changed
		/// </summary>
		private void OnDocumentChanged( object sender, EventArgs e )
		{
			this.updateButton();
		}

		/// <summary>
		/// This method called when mode of the editor is changed
		/// </summary>
		private void OnModeChanged( object sender, EventArgs e )
		{
			this.updateButton();
		}

		// repaint button and set its state
		private void updateButton()
		{
			// Updates the state before the enabled flag. Both calls tolerate a null editor: state
			// is left unchanged and the button becomes disabled.
			SplitButtonAdapter.Update( this.editor, this, this.command );
			this.Enabled = SplitButtonAdapter.GetEnabled( this.editor, this.command );
		}

		private void RenderButtonChecked( Graphics g, Rectangle item )
		{
			// Returns early on empty bounds, because a LinearGradientBrush cannot be built over a
			// zero-size rectangle.
			if ( ( item.Width == 0 ) || ( item.Height == 0 ))
			{
				return;
			}
			if ( this.UseSystemColors )
			{
				using ( Brush brush2 = new SolidBrush( ColorTable.ButtonCheckedHighlight ) )
				{
					g.FillRectangle( brush2, item );
				}
			}
			else
			{
				using ( Brush brush3 = new System.Drawing.Drawing2D.LinearGradientBrush( item, ColorTable.ButtonCheckedGradientBegin, ColorTable.ButtonCheckedGradientEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical ) )
				{
					g.FillRectangle( brush3, item );
				}
			}
		}

		private bool UseSystemColors
		{
			get
			{
				// Falls back to a flat fill when visual styles are off.
				return (ColorTable.UseSystemColors || !ToolStripManager.VisualStylesEnabled);
			}
		}

		private static ProfessionalColorTable ColorTable
		{
			get
			{
				// One table is created lazily and shared by all buttons.
				if ( table == null )
				{
					table = new ProfessionalColorTable();
				}
				return table;
			}
		}

		CommandSplitButton command;
		NormeRel editor;
		static ProfessionalColorTable table;
		bool isChecked = false;
		#endregion
	}
    #endregion
}
