/*
 * Edits a style property through a combo box of standard items, with a numeric unit editor beside
 * it that is shown only when CanBeNumeric is true. Standard items are kept in a StandardItemList,
 * which is built with this control and adds each item both to itself and to the combo box. Typed
 * text, unit changes and state box changes are each forwarded to the base class's change handling.
 * TextPropertyValue converts between the combo's text and the items' DisplayText, falling back to
 * free text when no item matches. AllowCustomValue decides whether such free text can be typed.
 */
namespace C1.Win.NormeRel.Internal
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;

	[ToolboxItem( true )]
	internal class ComboBoxStylePropertyControl : StylePropertyEditorControl
	{
		#region Fields

		/// <summary>
		/// Created during wiring in the constructor; it holds this control so that added items also
		/// reach the combo box.
		/// </summary>
		private StandardItemList _standartItems;
		/// <summary>
		/// Defaults to false, so the constructor's RefreshGUI call starts with the numeric panel
		/// hidden.
		/// </summary>
		private bool _canBeNumeric;
		private bool _displayPropertyName = true;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// InitializeComponent, then the event wiring, which needs the child controls, then
		/// RefreshGUI, which needs _panelRight.
		/// </summary>
		public ComboBoxStylePropertyControl()
		{
			InitializeComponent();
			InitializeStylePropertyEditorControl();
			RefreshGUI();
		}

		#endregion Constructors

		#region Public properties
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

		/// <summary>
		/// Gets or sets a value indicating whether the user can type a value that is not in the StandartItems list.
		/// </summary>
		public bool AllowCustomValue
		{
			get
			{
				// Kept with no field of its own; the combo's DropDownStyle is the only record of
				// this setting.
				return _comboBoxStyleProperty.DropDownStyle == ComboBoxStyle.DropDown;
			}
			set
			{
				_comboBoxStyleProperty.DropDownStyle = value ? ComboBoxStyle.DropDown
															 : ComboBoxStyle.DropDownList;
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
				_panelTop.Visible = _displayPropertyName;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public StandardItemList StandartItems
		{
			get
			{
				return _standartItems;
			}
		}

		public ComboBox Combobox
		{
			get
			{
				return _comboBoxStyleProperty;
			}
		}

		#endregion Public properties

		#region DefaultValues
		[DefaultValue( false )]
		public override bool CanBeNumeric
		{
			get
			{
				return _canBeNumeric;
			}

			set
			{
				_canBeNumeric = value;
				// The unit panel's visibility is updated right away to follow the new setting.
				RefreshGUI();
			}
		}

		[DefaultValue( -1 )]
		[Browsable( false )]
		public int SelectedIndex
		{
			get
			{
				return _comboBoxStyleProperty.SelectedIndex;
			}
			set
			{
				// Goes straight to the combo box; -1 clears the selection.
				_comboBoxStyleProperty.SelectedIndex = value;
			}
		}

		[DefaultValue( true )]
		public bool ShowStateImage
		{
			get
			{
				// Delegated to the state box, so no field here keeps this setting.
				return _inheritedStylePropertyStateBox.DisplayStateImage;
			}
			set
			{
				_inheritedStylePropertyStateBox.DisplayStateImage = value;
			}
		}

		#endregion DefaultValues

		#region Public properties

		[Bindable( true )]
		public override string TextPropertyValue
		{
			get
			{
				// Free text wins: when nothing is selected, or the visible text differs from the
				// selected item's ToString, the raw text is returned.
				if ( _comboBoxStyleProperty.SelectedItem == null || _comboBoxStyleProperty.SelectedItem.ToString() != _comboBoxStyleProperty.Text )
				{
					return _comboBoxStyleProperty.Text;
				}

				// The selection matches the text, so the item's DisplayText is returned, which can
				// differ from the ToString that was compared.
				return ( (ComboItem) _comboBoxStyleProperty.SelectedItem ).DisplayText;
			}

			set
			{
				// Null and empty both clear the text and the selection.
				if ( string.IsNullOrEmpty( value ) )
				{
					_comboBoxStyleProperty.Text = null;
					_comboBoxStyleProperty.SelectedItem = null;
					return;
				}

				bool found = false;
				// The first item whose DisplayText matches without regard to case is selected, so
				// "BOLD" selects an item whose DisplayText is "bold"; the text is cleared before
				// the selection is set.
				foreach ( ComboItem item in _standartItems )
				{
					if ( String.Equals( item.DisplayText, value, StringComparison.InvariantCultureIgnoreCase ) )
					{
						_comboBoxStyleProperty.Text = null;
						_comboBoxStyleProperty.SelectedItem = item;
						found = true;
						break;
					}
				}
				// The text is rewritten only when no item matched and it actually differs, and it
				// is cleared first so that no stale selection remains.
				if ( !found && _comboBoxStyleProperty.Text != value )
				{
					_comboBoxStyleProperty.Text = null;
					_comboBoxStyleProperty.SelectedItem = null;
					_comboBoxStyleProperty.Text = value;
				}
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

		protected override NumericUnitEditor NumericUnitControl
		{
			get
			{
				return _numericUnitControl;
			}
		}

		protected override Control ControlToSetErrorFor
		{
			get
			{
				return _comboBoxStyleProperty;
			}
		}
		#endregion Protected properties

		#region Private methods

		private void InitializeStylePropertyEditorControl()
		{
			_standartItems = new StandardItemList( this );
			_comboBoxStyleProperty.KeyDown += PropertyEditorComboBoxValueEnabled_KeyDown;
			_comboBoxStyleProperty.KeyPress += PropertyEditorComboBoxValueEnabled_KeyPress;
			// Each text change, whether typed or set in code, goes to the base class's change
			// check.
			_comboBoxStyleProperty.TextChanged += ( sender, e ) => FirePropertyChangedIfNeeded();
			_numericUnitControl.ValueUnitChanged += ( sender, e ) => HandleUnitControlNeedUpdate();
			_inheritedStylePropertyStateBox.StateChanged += ( sender, e ) => HandleStateBoxNeedUpdate();
		}

		/// <summary>
		/// The only place that syncs the unit panel's visibility with CanBeNumeric.
		/// </summary>
		private void RefreshGUI()
		{
			// hide numeric unit control if combobox doesn't support numeric
			_panelRight.Visible = CanBeNumeric;
		}

		#endregion Private methods

		#region Controls' generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel _panelCommon;
		private System.Windows.Forms.Panel _panelLeft;
		private System.Windows.Forms.ComboBox _comboBoxStyleProperty;
		[C1.Win.Localization.EndUserLocalizeOptions( true )]
		private System.Windows.Forms.Label _labelPropertyName;
		private System.Windows.Forms.Panel _panelRight;
		private NumericUnitEditor _numericUnitControl;
		private System.Windows.Forms.Panel _panelTop;
		private System.Windows.Forms.Panel panel1;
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
		/// Layout: panel1 fills the area below the caption panel; _panelCommon, anchored at x=21
		/// beside the state box, holds the combo in a Fill panel and the unit editor in a 134-pixel
		/// panel docked Right.
		/// </summary>
		private void InitializeComponent()
		{
			this._panelCommon = new System.Windows.Forms.Panel();
			this._panelLeft = new System.Windows.Forms.Panel();
			this._comboBoxStyleProperty = new System.Windows.Forms.ComboBox();
			this._panelRight = new System.Windows.Forms.Panel();
			this._numericUnitControl = new NumericUnitEditor();
			this._labelPropertyName = new System.Windows.Forms.Label();
			this._panelTop = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this._inheritedStylePropertyStateBox = new StylePropertyStateBox();
			this._panelCommon.SuspendLayout();
			this._panelLeft.SuspendLayout();
			this._panelRight.SuspendLayout();
			this._panelTop.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _panelCommon
			// 
			this._panelCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._panelCommon.Controls.Add(this._panelLeft);
			this._panelCommon.Controls.Add(this._panelRight);
			this._panelCommon.Location = new System.Drawing.Point(21, 0);
			this._panelCommon.Name = "_panelCommon";
			this._panelCommon.Size = new System.Drawing.Size(235, 23);
			this._panelCommon.TabIndex = 1;
			// 
			// _panelLeft
			// 
			this._panelLeft.Controls.Add(this._comboBoxStyleProperty);
			this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelLeft.Location = new System.Drawing.Point(0, 0);
			this._panelLeft.Name = "_panelLeft";
			this._panelLeft.Size = new System.Drawing.Size(111, 23);
			this._panelLeft.TabIndex = 0;
			// 
			// _comboBoxStyleProperty
			// 
			this._comboBoxStyleProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._comboBoxStyleProperty.FormattingEnabled = true;
			this._comboBoxStyleProperty.Location = new System.Drawing.Point(0, 0);
			this._comboBoxStyleProperty.Name = "_comboBoxStyleProperty";
			this._comboBoxStyleProperty.Size = new System.Drawing.Size(111, 21);
			this._comboBoxStyleProperty.TabIndex = 0;
			// 
			// _panelRight
			// 
			this._panelRight.Controls.Add(this._numericUnitControl);
			this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this._panelRight.Location = new System.Drawing.Point(111, 0);
			this._panelRight.Name = "_panelRight";
			this._panelRight.Size = new System.Drawing.Size(134, 23);
			this._panelRight.TabIndex = 1;
			// 
			// _numericUnitControl
			// 
			this._numericUnitControl.DefaultUnits = false;
			this._numericUnitControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._numericUnitControl.Location = new System.Drawing.Point(0, 0);
			this._numericUnitControl.Name = "_numericUnitControl";
			this._numericUnitControl.Size = new System.Drawing.Size(134, 21);
			this._numericUnitControl.TabIndex = 0;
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
			// _panelTop
			// 
			this._panelTop.Controls.Add(this._labelPropertyName);
			this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelTop.Location = new System.Drawing.Point(0, 0);
			this._panelTop.Name = "_panelTop";
			this._panelTop.Size = new System.Drawing.Size(256, 16);
			this._panelTop.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._inheritedStylePropertyStateBox);
			this.panel1.Controls.Add(this._panelCommon);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(256, 24);
			this.panel1.TabIndex = 1;
			// 
			// _inheritedStylePropertyStateBox
			// 
			this._inheritedStylePropertyStateBox.InheritedText = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
			this._inheritedStylePropertyStateBox.ParentPropertyEditor = null;
			this._inheritedStylePropertyStateBox.OverriddenText = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
			this._inheritedStylePropertyStateBox.SpecifiedText = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
			this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 3);
			this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
			this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
			this._inheritedStylePropertyStateBox.State = StateBoxAlignment.Default2;
			this._inheritedStylePropertyStateBox.TabIndex = 0;
			this._inheritedStylePropertyStateBox.TabStop = false;
			// 
			// ComboBoxStylePropertyControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this._panelTop);
			this.Name = "ComboBoxStylePropertyControl";
			this.Size = new System.Drawing.Size(256, 40);
			this._panelCommon.ResumeLayout(false);
			this._panelLeft.ResumeLayout(false);
			this._panelRight.ResumeLayout(false);
			this._panelTop.ResumeLayout(false);
			this._panelTop.PerformLayout();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
