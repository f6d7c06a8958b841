using System;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// The input element that represents a multiple-line text box.
	/// </summary>
	internal class XInputTextBox : XInputElement
	{
		private InputTextBoxElement _textBoxElement;
		private HorizontalAlignment _textAlign;
		private string _previousText;

		/// <summary>
		/// Initializes a new instance of the <see cref="XInputTextBox"/> class.
		/// </summary>
		/// <param name="inputTextBox"></param>
		internal XInputTextBox(InputTextBox inputTextBox) : base(inputTextBox)
		{
		}

		/// <summary>
		/// Reinitializes this element.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			_textBoxElement = new InputTextBoxElement(this);
			this.Children.Add( _textBoxElement );

			TextBox tb = _textBoxElement.TextBox;
			// Single-line entry capped at 250 characters; Tab and Return are left to the panel,
			// and the text box is not a tab stop itself.
			tb.MaxLength = 250;
			tb.AcceptsTab = false;
			tb.TabStop = false;
			tb.AcceptsReturn = false;
			tb.Multiline = false;

			tb.Click += new EventHandler(TextBox_Click);
			tb.DoubleClick += new EventHandler(TextBox_DoubleClick);
			tb.TextChanged += new EventHandler(TextBox_TextChanged);
			tb.GotFocus += new EventHandler(TextBox_GotFocus);
			tb.LostFocus += new EventHandler(TextBox_LostFocus);
			tb.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			tb.KeyUp += new KeyEventHandler(TextBox_KeyUp);
			tb.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			tb.MouseDown += new MouseEventHandler(TextBox_MouseDown);
			tb.MouseMove += new MouseEventHandler(TextBox_MouseMove);
			tb.MouseUp += new MouseEventHandler(TextBox_MouseUp);
		}

		/// <summary>
		/// Returns the control hosted in this element.
		/// </summary>
		protected override Control HostedControl
		{
			get { return _textBoxElement.TextBox; }
		}
		
		/// <summary>
		/// Gets or sets the text alignment inside of the text box.
		/// </summary>
		internal HorizontalAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if( _textAlign != value )
				{
					_textAlign = value;
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets the hosted text box control.
		/// </summary>
		internal TextBox TextBoxControl
		{
			get { return _textBoxElement.TextBox; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text in the text box is read-only.
		/// </summary>
		internal bool ReadOnly
		{
			get { return _textBoxElement.ReadOnly; }
			set { _textBoxElement.ReadOnly = value; }
		}

		/// <summary>
		/// Gets or sets a string used to display a cue to the user to help them enter the proper value.
		/// </summary>
		internal string CueBanner
		{
			get { return _textBoxElement.CueBanner; }
			set { _textBoxElement.CueBanner = value; }
		}

		/// <summary>
		/// Gets or sets the kind of initial selection when the element obrains focus.
		/// </summary>
		internal InitialSelection InitialSelection
		{
			get { return _textBoxElement.InitialSelection; }
			set { _textBoxElement.InitialSelection = value; }
		}

		/// <summary>
		/// Gets or sets the height of the element using the given value. Returns (-1) if this element has automatic height.
		/// </summary>
		internal override int ElementHeight
		{
			// Returns -1 for automatic height so callers can tell auto sizing apart from a fixed
			// size.
			get { return _textBoxElement.AutoHeight ? -1 : _textBoxElement.Height; }
			set { _textBoxElement.Height = value; }
		}

		/// <summary>
		/// Gets or sets the with of the element using the given value. Returns (-1) if this element has automatic width.
		/// </summary>
		internal override int ElementWidth
		{
			get { return _textBoxElement.AutoWidth ? -1 : _textBoxElement.Width; }
			set { _textBoxElement.Width = value; }
		}

		/// <summary>
		/// Returns the content element that occupies all this element's area.
		/// </summary>
		internal override Element ContentElement
		{
			get { return _textBoxElement; }
		}

		/// <summary>
		/// Updates the dynamic style for this element.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Casts the style owner to XStyleSet; any other owner type throws here.
			StyleColorSet scs = ((XStyleSet)ds.Owner).InputStyle.ColorSet;

			// Only the style named "TextBoxElement" is handled; returning false leaves every other
			// style untouched.
			if( ds.Name == "TextBoxElement" )
			{
				ds.Border = new Thickness( 1, 1, 1, 1 );
				if( ! this.IsEnabled )
				{
					ds.BackBrushProvider = scs.GetBrushProvider( StyleColor.BoxDisabledBackground );
					ds.ForeColor = scs[ StyleColor.BoxDisabledText ];
					ds.BorderBrush = scs.GetBrush( StyleColor.BoxDisabledBorder );
				}
				else
				{
					ds.BackBrushProvider = scs.GetBrushProvider( StyleColor.BoxBackground );
					ds.ForeColor = this.InputComponent.Style.GetForeColor( scs[ StyleColor.BoxText ] );
					// The border uses the hover colour while the element is focused or hot.
					ds.BorderBrush = scs.GetBrush( this.HasFocus || this.IsHot ? StyleColor.BoxHoverBorder : StyleColor.BoxBorder );
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Applies the given style set.
		/// </summary>
		internal override void ApplyStyleSet( XStyleSet xss )
		{
			// update the size beforehand just in case the user has requested that the element autosize itself
			this.UpdateHW();

			InputStyle styles = xss.InputStyle;
			CustomStyle customStyle = this.InputComponent.Style;

			this.Style = customStyle.GetElementStyle( this, xss[ XCoreStyles.TopAlignedContents ] );

			Style ts = customStyle.GetTextStyle( xss[ XElementStyles.TextBoxElement ], true );

			// Maps the WinForms alignment onto Near/Center/Far; any other value leaves the style's
			// alignment as it was.
			switch( _textAlign )
			{
				case HorizontalAlignment.Left :	ts.HorizontalAlignment = Alignment.Near; break;
				case HorizontalAlignment.Center : ts.HorizontalAlignment = Alignment.Center; break;
				case HorizontalAlignment.Right : ts.HorizontalAlignment = Alignment.Far; break;
			}

			_textBoxElement.Style = ts;
		}

		/// <summary>
		/// Applies the given theme style set.
		/// </summary>
		internal override void ApplyTheme( InputTheme.StyleSet tss )
		{
			this.UpdateHW();

			CustomStyle customStyle = this.InputComponent.Style;
			this.Style = customStyle.CustomizeStyle( tss[ CoreStyles.TopAlignedElement ] );
			this.UpdatePadding();

			// Works on a clone so the shared custom style is not changed by the alignment
			// settings.
			CustomStyle newStyle = customStyle.Clone();
			newStyle.VerticalAlign = InputContentAlignment.Near;

			switch( _textAlign )
			{
				case HorizontalAlignment.Left :	newStyle.HorizontalAlign = InputContentAlignment.Near; break;
				case HorizontalAlignment.Center : newStyle.HorizontalAlign = InputContentAlignment.Center; break;
				case HorizontalAlignment.Right : newStyle.HorizontalAlign = InputContentAlignment.Far; break;
			}

			_textBoxElement.Style = newStyle.CustomizeStyle( tss[ CoreStyles.TextBoxElement ] );
		}

		/// <summary>
		/// Overrides the default processing.
		/// </summary>
		internal override void OnHotChanged()
		{
			// get out immediately if the user has requested that some custom style be used
			if( this.CustomStyle )
			{
				// A custom style takes over, so only a repaint is needed and the theme's hot
				// images are not applied.
				Invalidate();
				return;
			}

			// otherwise apply the appropriate style
			Style s = _textBoxElement.Style;
			GaldaZoPanel ip = this.InputComponent.InputPanel;
			if( ip != null && s != null )
			{
				Style ts = ip.ThemeStyleSet[ CoreStyles.TextBoxElement ];
				// Focus counts as hot, so a focused box keeps the hot background after the mouse
				// leaves.
				if( _textBoxElement.IsHot || this.HasFocus )
				{
					s.BackImage = ts.Hot.BackImage;
					s.BackBrush = ts.Hot.BackBrush;
				}
				else
				{
					s.BackImage = ts.BackImage;
					s.BackBrush = ts.BackBrush;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Overrides the default processing.
		/// </summary>
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// Invalidates only when the enabled state actually flipped: Enabled XOR the old
			// Disabled flag is true only if the two disagree. The null check covers state changes
			// raised before Initialize has created the text box element.
			if( _textBoxElement != null && ( Enabled ^ ( ( oldFlags & ElementFlags.Enabled ) == ElementFlags.Enabled ) ) )
				Invalidate();
		}

		/// <summary>
		/// Tells the focused element to validate its input.
		/// </summary>
		/// <param name="e"></param>
		public override void OnValidating( CancelEventArgs e )
		{
			// Validation runs only for a pending edit or an earlier failure, so unchanged text is
			// marked valid without raising events. A cancel flags the failure; success commits
			// only when the text really changed.
			Validated = true;
			if( this.TextChanged || this.ValidationFailed )
			{
				this.ValidationFailed = false;
				base.OnValidating( e );
				if( e.Cancel )
				{
					this.ValidationFailed = true;
					this.Validated = false;
				}
				else if( TextChanged )
					OnCommitChanges();
			}
		}

		/// <summary>
		/// Overrides the default processing.
		/// </summary>
		/// <returns></returns>
		public override bool IsInputKey( Keys keyData )
		{
			// does the host control need this key?
			if( this.TextChanged && ( keyData == Keys.Return || keyData == Keys.Escape ) )
				return true;

			return base.IsInputKey( keyData );
		}

		/// <summary>
		/// Overrides the default processing.
		/// </summary>
		/// <param name="e"></param>
		public override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );

			// check if we should raise the GotFocus event
			GaldaZoPanel ip = HostControl as GaldaZoPanel;
			// Skips raising GotFocus while the panel reports a pending focus change.
			if( ip == null || ! ip.PendingFocus )
				this.InputComponent.RaiseGotFocus();

			// move the keyboard focus into the hosted text box
			_textBoxElement.TextBox.Focus();
		}

		/// <summary>
		/// Overrides the default processing.
		/// </summary>
		/// <param name="e"></param>
		public override void OnLostFocus(EventArgs e)
		{
			this.InputComponent.RaiseLostFocus();
		}

		/// <summary>
		/// Calls all commit processing.
		/// </summary>
		private void OnCommitChanges()
		{
			this.TextChanged = false;
			// The committed text becomes the new rollback target for Escape.
			_previousText = TextBoxControl.Text;
			this.InputComponent.RaiseChangeCommitted();
		}

		/// <summary>
		/// Calls all rollback processing.
		/// </summary>
		private void OnCancelChanges()
		{
			// Assigns only on a real difference, so no TextChanged event fires when the text
			// already matches the committed value.
			if( TextBoxControl.Text != _previousText )
				this.InputComponent.Text = _previousText;

			this.TextChanged = false;
			this.InputComponent.RaiseChangeCanceled();

			// previous text might have changed last selection
			_textBoxElement.UpdateSelection();
		}

		/// <summary>
		/// Calls Validating and Validated methods.
		/// </summary>
		/// <param name="commit"></param>
		private void RaiseValidation( bool commit )
		{
			Validated = true;
			CancelEventArgs ce = new CancelEventArgs();
			this.InputComponent.RaiseValidating( ce );
			// On cancel, Validated is never raised and nothing is committed, so TextChanged stays
			// set and Enter or Escape keep working on the pending edit.
			if( ce.Cancel )
			{
				Validated = false;
				return;
			}
			else if( commit )
			{
				OnCommitChanges();
				_textBoxElement.UpdateSelection();
			}
			this.InputComponent.RaiseValidated( EventArgs.Empty );
		}

		/// <summary>
		/// Changes the text without affecting the 'text changed' status.
		/// </summary>
		/// <param name="text"></param>
		internal void SetTextInternal( string text )
		{
			// Records the text as committed before assigning it, and the InternalTextChange guard
			// keeps the TextChanged handler from marking a programmatic set as a user edit.
			this._previousText = text;
			this.TextChanged = false;
			this.InternalTextChange = true;
			TextBoxControl.Text = text;
			this.InternalTextChange = false;
		}

		#region Event forwarders ( and subversion handlers )
		private void TextBox_Click(object sender, EventArgs e)
		{
			this.InputComponent.RaiseClick(true);
		}

		private void TextBox_DoubleClick(object sender, EventArgs e)
		{
			this.InputComponent.RaiseDoubleClick(true);
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			// Programmatic changes skip the dirty flag but still raise TextChanged on the
			// component.
			if( !this.InternalTextChange )
				this.TextChanged = true;

			this.InputComponent.RaiseTextChanged();
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyDown(e);
			if( ! e.Handled )
			{
				TextBox tb;
				// With an empty selection and the caret before the end, selects the next character
				// so Delete removes exactly one character. The length check keeps Select from
				// starting past the text.
				if( e.KeyData == Keys.Delete && ! ( tb = this.TextBoxControl ).Multiline && tb.SelectionLength == 0 && tb.SelectionStart < tb.Text.Length )
				{ // simulate MaskEdit single character delete for SingleLineMode
					tb.Select( tb.SelectionStart, 1 );
				}
				else if( e.KeyData == Keys.Return && ! TextBoxControl.AcceptsReturn )
				{ // return the validation success/failure through 'handled' property
					// Enter is always consumed here, even with no pending edit, so it never
					// reaches the default processing; validation runs only when the text actually
					// changed.
					e.Handled = true;
					if( this.TextChanged )
						RaiseValidation( true );
				}
				else if( e.KeyData == Keys.Escape )
				{ // revert all changes made to the multiline text
					e.Handled = true; // ignore the key default processing
					if( this.TextChanged )
					{
						// Rollback happens first; if the last validation failed, validation is
						// re-raised without commit so the restored text clears the failed state.
						OnCancelChanges();
						if( this.ValidationFailed )
							RaiseValidation( false );
					}
				}
			}
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.InputComponent.RaiseKeyPress(e);
			if( ! e.Handled )
			{
				// suppress 'Escape' and 'Enter' (if we're in single line mode)
				if( e.KeyChar == (char)27 || e.KeyChar == '\r' && ! TextBoxControl.AcceptsReturn )
					e.Handled = true;
			}
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyUp(e);
		}

		private void TextBox_GotFocus(object sender, EventArgs e)
		{
			// Returns early while focus is already being processed, or when focus was redirected
			// to another element that has not passed validation, so the focus bookkeeping below
			// does not run twice or for the wrong element.
			if( InGotFocus || FocusNotValidatedElementIfNecessary() )
				return;

			// we can use this method in isolation regardless of the architecture
			if( !this.HasFocus )
			{
				this.HasFocus = true;

				// Captures the rollback text only when no edit is pending; with an uncommitted
				// edit, keeping the older value lets Escape still restore the last committed text
				// across a focus round trip.
				if( ! this.TextChanged )
					_previousText = TextBoxControl.Text;

				this.OnHotChanged();
			}

			// check if we were focused by a mouse click
			if( InputUtil.IsMouseDownInControl( this._textBoxElement.TextBox ) )
			{
				// we can not reselect inside of this event because it is going to interpret mouse messages right away
				this.JustFocused = true;
			}
			else
			{
				// make sure the text selection was restored
				_textBoxElement.UpdateSelection();
			}
		}

		private void TextBox_LostFocus(object sender, EventArgs e)
		{
			// we do selection anyway to make sure that beep won't be raised next time we receive the focus
			TextBox tb = _textBoxElement.TextBox;
			// Clears the selection and scrolls back to the start whenever focus leaves, even when
			// HasFocus is already false.
			tb.Select(0, 0); // clear the current focus
			tb.ScrollToCaret(); // reset the horizontal scrollbar

			// we can use this method in isolation regardless of the architecture
			if( this.HasFocus )
			{
				this.HasFocus = false;
				this.OnHotChanged();
			}
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			// we use a different mouse management system to be able to 
			// have default text selection behavior during the left-click event
			this.RaisePanelMouseDown( e, this.TextBoxControl );
		}

		private void TextBox_MouseMove(object sender, MouseEventArgs e)
		{
			this.RaisePanelMouseMove( e, this.TextBoxControl );
		}

		private void TextBox_MouseUp(object sender, MouseEventArgs e)
		{
			this.RaisePanelMouseUp( e, this.TextBoxControl );

			// do reselection if just focus was moved
			if( e.Button == MouseButtons.Left && this.JustFocused )
				_textBoxElement.UpdateSelection();

			// Cleared on every mouse up, whatever the button, so a deferred reselection applies
			// only to the click that gave focus.
			this.JustFocused = false;
		}
		#endregion
	}
}
