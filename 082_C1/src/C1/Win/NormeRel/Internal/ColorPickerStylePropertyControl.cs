/*
 * Edits a color style property through a color picker and keeps two forms of the value in step:
 * the picker's Color and an HTML color string in _color. Text assigned from outside is parsed with
 * StyleHelper.ParseHtmlColor while _isSettingValue mutes the picker's ColorChanged handler, so
 * _color keeps the caller's exact string. A color picked by the user goes the other way: the
 * handler converts it back to text. Both paths end in FirePropertyChangedIfNeeded. DefaultColor
 * stands in for a null or empty value, and HasValue treats it as "no value".
 */
namespace C1.Win.NormeRel.Internal
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;

	[ToolboxItem( true )]
	internal class ColorPickerStylePropertyControl : StylePropertyEditorControl
	{
		/// <summary>
		/// Text form of the current color; it is read back by TextPropertyValue and rewritten by
		/// the ColorChanged handler.
		/// </summary>
		private string _color;

		/// <summary>
		/// Shown when the value is null or empty, and treated by HasValue as unset.
		/// </summary>
		private Color _defaultColor = Color.Empty;
		private bool _displayPropertyName = true;

		/// <summary>
		/// True only while TextPropertyValue pushes a parsed color into the picker, so that the
		/// ColorChanged handler leaves _color alone.
		/// </summary>
		private bool _isSettingValue;

		/// <summary>
		/// InitializeComponent must run first, because the wiring step subscribes to the state box
		/// it creates.
		/// </summary>
		public ColorPickerStylePropertyControl()
		{
			InitializeComponent();
			InitializeStylePropertyEditorControl();
		}

		public override string Caption
		{
			get
			{
				return _labelPropertyName.Text;
			}
			set
			{
				_labelPropertyName.Text = value;
			}
		}

		public bool DisplayPropertyName
		{
			get
			{
				return _displayPropertyName;
			}
			set
			{
				_displayPropertyName = value;
				// Hiding the top panel hides the caption label; the common panel is docked Fill
				// and takes up the freed space.
				_panelTop.Visible = _displayPropertyName;
			}
		}

		#region Public properties

		public override object PropertyValue
		{
			get
			{
				return _colorPickerControl.Color;
			}

			set
			{
				// Values assigned before the base reports initialization are dropped, not stored.
				if ( !IsInitialized )
					return;

				// A null maps to DefaultColor; any non-null value that is not a Color throws
				// InvalidCastException at the cast.
				_colorPickerControl.Color = ( value != null ) ? (Color) value : _defaultColor;
				// The handler is called directly so that _color is recomputed from the new color
				// and a change notification is attempted.
				_colorPickerControl_ColorChanged( _colorPickerControl, EventArgs.Empty );
			}
		}

		public override string TextPropertyValue
		{
			get
			{
				return _color;
			}

			set
			{
				try
				{
					// The flag is set before the picker changes and cleared in finally, so a parse
					// exception cannot leave the handler muted.
					_isSettingValue = true;

					_color = value;
					if ( !string.IsNullOrEmpty( _color ) )
					{
						_colorPickerControl.Color = StyleHelper.ParseHtmlColor( _color );
					}
					else
					{
						_colorPickerControl.Color = _defaultColor;
					}
				}
				finally
				{
					_isSettingValue = false;
				}

				FirePropertyChangedIfNeeded();
			}
		}

		public override bool HasValue
		{
			get
			{
				if ( !base.HasValue )
					return false;

				object value = PropertyValue;
				if ( value is Color )
				{
					// The default color counts as empty: with DefaultColor Color.Empty and the
					// picker at Color.Empty, the result is false.
					return (Color) value != _defaultColor;
				}
				return value != null;
			}
		}

		/// <summary>
		/// Color values are never numeric, so the getter is fixed at false and assignments are
		/// ignored.
		/// </summary>
		[Browsable( false )]
		public override bool CanBeNumeric
		{
			get
			{
				return false;
			}

			set
			{
				// do nothing
			}
		}

		public Color DefaultColor
		{
			get
			{
				return _defaultColor;
			}

			set
			{
				_defaultColor = value;
			}
		}

		[Browsable( false )]
		public override bool AllowNegativeNumbers
		{
			get
			{
				return base.AllowNegativeNumbers;
			}

			set
			{
				base.AllowNegativeNumbers = value;
			}
		}

		#endregion Public properties

		#region Protected properties

		protected override StylePropertyStateBox StateBox
		{
			get
			{
				return _inheritedStylePropertyStateBox;
			}
		}

		/// <summary>
		/// There is no numeric unit editor in this control, so the base receives null.
		/// </summary>
		[Browsable( false )]
		protected override NumericUnitEditor NumericUnitControl
		{
			get
			{
				return null;
			}
		}

		protected override Control ControlToSetErrorFor
		{
			get
			{
				return _colorPickerControl;
			}
		}

		#endregion Protected properties

		#region Private methods

		private void InitializeStylePropertyEditorControl()
		{
			// Changes to the inherited/overridden state are forwarded to the base class's
			// handling.
			_inheritedStylePropertyStateBox.StateChanged += ( sender, e ) => HandleStateBoxNeedUpdate();
		}

		#endregion Private methods

		#region Private EventHandlers

		private void _colorPickerControl_ColorChanged( object sender, EventArgs e )
		{
			// Skips the case where TextPropertyValue already set _color from the caller's text.
			if ( _isSettingValue )
				return;

			_color = StyleHelper.ToHtmlColor( _colorPickerControl.Color );
			FirePropertyChangedIfNeeded();
		}

		#endregion Private EventHandlers

		#region Controls' generated code

		private System.ComponentModel.IContainer components;
		[C1.Win.Localization.EndUserLocalizeOptions( true )]
		private System.Windows.Forms.Label _labelPropertyName;
		private ColorPickerControl _colorPickerControl;
		private System.Windows.Forms.Panel _panelTop;
		private System.Windows.Forms.Panel _panelCommon;
		private StylePropertyStateBox _inheritedStylePropertyStateBox;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}
		/// <summary>
		/// Layout: the caption label sits in the top panel docked Top, and the state box and picker
		/// share the common panel docked Fill beneath it.
		/// </summary>
		private void InitializeComponent()
		{
			this._labelPropertyName = new System.Windows.Forms.Label();
			this._colorPickerControl = new ColorPickerControl();
			this._panelTop = new System.Windows.Forms.Panel();
			this._panelCommon = new System.Windows.Forms.Panel();
			this._inheritedStylePropertyStateBox = new StylePropertyStateBox();
			this._panelTop.SuspendLayout();
			this._panelCommon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _labelPropertyName
			// 
			this._labelPropertyName.AutoSize = true;
			this._labelPropertyName.Location = new System.Drawing.Point(18, 0);
			this._labelPropertyName.Name = "_labelPropertyName";
			this._labelPropertyName.Size = new System.Drawing.Size(115, 13);
			this._labelPropertyName.TabIndex = 0;
			this._labelPropertyName.Text = "__PROPERTY NAME:";
			// 
			// _colorPickerControl
			// 
			this._colorPickerControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._colorPickerControl.Color = System.Drawing.Color.Transparent;
			this._colorPickerControl.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this._colorPickerControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._colorPickerControl.FormattingEnabled = true;
			this._colorPickerControl.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            ""});
			this._colorPickerControl.Location = new System.Drawing.Point(21, 0);
			this._colorPickerControl.Name = "_colorPickerControl";
			this._colorPickerControl.Size = new System.Drawing.Size(121, 21);
			this._colorPickerControl.TabIndex = 1;
			this._colorPickerControl.ColorChanged += new System.EventHandler(this._colorPickerControl_ColorChanged);
			// 
			// _panelTop
			// 
			this._panelTop.Controls.Add(this._labelPropertyName);
			this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelTop.Location = new System.Drawing.Point(0, 0);
			this._panelTop.Name = "_panelTop";
			this._panelTop.Size = new System.Drawing.Size(142, 16);
			this._panelTop.TabIndex = 0;
			// 
			// _panelCommon
			// 
			this._panelCommon.Controls.Add(this._inheritedStylePropertyStateBox);
			this._panelCommon.Controls.Add(this._colorPickerControl);
			this._panelCommon.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelCommon.Location = new System.Drawing.Point(0, 16);
			this._panelCommon.Name = "_panelCommon";
			this._panelCommon.Size = new System.Drawing.Size(142, 21);
			this._panelCommon.TabIndex = 1;
			// 
			// _inheritedStylePropertyStateBox
			// 
			this._inheritedStylePropertyStateBox.InheritedText = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
			this._inheritedStylePropertyStateBox.ParentPropertyEditor = null;
			this._inheritedStylePropertyStateBox.OverriddenText = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
			this._inheritedStylePropertyStateBox.SpecifiedText = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
			this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 2);
			this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
			this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
			this._inheritedStylePropertyStateBox.State = StateBoxAlignment.Default2;
			this._inheritedStylePropertyStateBox.TabIndex = 0;
			this._inheritedStylePropertyStateBox.TabStop = false;
			// 
			// ColorPickerStylePropertyControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._panelCommon);
			this.Controls.Add(this._panelTop);
			this.Name = "ColorPickerStylePropertyControl";
			this.Size = new System.Drawing.Size(142, 37);
			this._panelTop.ResumeLayout(false);
			this._panelTop.PerformLayout();
			this._panelCommon.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
