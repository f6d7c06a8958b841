/*
 * Describes a combo box form input: its password character, drop-down style, accepts-return flag,
 * item list and text, which lives in the base `Value`. The public setters raise before/after
 * change notifications only when the value actually differs. The `Xml*` properties read and write
 * the backing fields directly, with no notifications, for XML serialization. `InitControl` copies
 * these settings and items into a `ScalableComboBox` when a live control is built.
 */
using System;
using System.Windows.Forms;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Util;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.C1PrintDocument
{
	public class InputInfoComboBox : InputInfoBase
	{
		public const string c_PasswordCharProperty = "PasswordChar";
		public const string c_DropDownStyleProperty = "DropDownStyle";
		public const string c_ItemsProperty = "Items";
		public const string c_AcceptsReturnProperty = "AcceptsReturn";
		
		public const char c_DefaultPasswordCharValue = (char) 0;
		public const bool c_DefaultAcceptsReturnValue = false;
		public const ComboBoxStyle c_DefaultDropDownStyleValue = ComboBoxStyle.DropDown;
		
		public InputInfoComboBox()
		{
			// The item collection is created with this instance as owner, so items can reach back
			// to the combo box.
			items = new RenderInputComboBoxItems(this);
		}
		
		/// <summary>
		/// A parent is requested only when a password character is set, i.e. not the zero char
		/// default.
		/// </summary>
		protected override bool IsControlNeededParentForWmPrint()
		{
			return (passwordChar != (char) 0);
		}
		protected override string GetTextForMeasureAutoSize()
		{
			return this.Text;
		}
		/// <summary>
		/// Widens the horizontal padding by the system vertical scroll bar width on top of the base
		/// padding.
		/// </summary>
		protected override void GetPaddingsForMeasureAutoSizePixels(out int horz, out int vert)
		{
			base.GetPaddingsForMeasureAutoSizePixels(out horz, out vert);
			horz += SystemInformation.VerticalScrollBarWidth;
		}
				
		/// <summary>
		/// Combo-specific fields are copied only from another combo box info; other sources get
		/// just the base assignment.
		/// </summary>
		protected override void InternalAssign(InputInfoBase source)
		{
			base.InternalAssign(source);
			if (source is InputInfoComboBox)
			{
				passwordChar = ((InputInfoComboBox) source).PasswordChar;
				dropDownStyle = ((InputInfoComboBox) source).DropDownStyle;
				acceptsReturn = ((InputInfoComboBox) source).AcceptsReturn;
				items.AssignFrom(((InputInfoComboBox) source).Items);
			}
		}

		protected override void InitControl(Control control, bool setEvents)
		{
			base.InitControl(control, setEvents);
			ScalableComboBox combobox = (ScalableComboBox) control;
			combobox.AcceptsReturn = this.AcceptsReturn;
			combobox.ReadOnly = this.ReadOnly;

			combobox.PasswordChar = passwordChar;
			combobox.DropDownStyle = dropDownStyle;
			// Items are appended to the control's existing list. Each item's `ToString` supplies
			// its display text.
			foreach(object item in items)
			{
				combobox.Items.Add(item);
			}
			// Text is applied last, after the items have been added to the control.
			combobox.Text = Text;
		}
		protected override Type GetControlType()
		{
			return typeof(ScalableComboBox);
		}
		
		protected override string GetAutoNamePrefix()
		{
			return "comboBox";
		}
		/// <summary>
		/// Ignores the zoom factor and always returns the unscaled font.
		/// </summary>
		protected internal override Font GetControlScaledFont (Font originalFont, float zoomFactor)
		{
			return originalFont;
		}
		
 		/// <summary>
 		/// With empty text and an automatic height of -1, one owner font line is added, converted
 		/// from pixels to millimetres. A 16 px font at 96 dpi adds 16 × 25.4 / 96 ≈ 4.23 mm.
 		/// </summary>
 		public override SizeF GetAutoSizeMm(double width, double height)
		{
			SizeF size = base.GetAutoSizeMm(width, height);
			if (this.Text.Length == 0 && height == -1)
			{
				size.Height += this.Owner.Font.Height * 25.4f / GraphicsUtil.ScreenDpiY;
			}
			return size;
		}
		//--------------------------------------------------------------------
		#region Properties
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Text
		{
			get
			{
				// A null `Value` reads as the empty string; any other value is shown via
				// `ToString`.
				object val = Value;
				return (val == null ? string.Empty : val.ToString());
			}
			set
			{
				Value = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public char PasswordChar
		{
			get{return passwordChar;}
			set
			{
				if (passwordChar != value)
				{
					object oldValue = passwordChar;
					BeforeChangeProperty(c_PasswordCharProperty, oldValue, value);
					passwordChar = value;
					AfterChangeProperty(c_PasswordCharProperty, oldValue, value);
				}
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ComboBoxStyle DropDownStyle
		{
			get{return dropDownStyle;}
			set
			{
				if (dropDownStyle != value)
				{
					object oldValue = dropDownStyle;
					BeforeChangeProperty(c_DropDownStyleProperty, oldValue, value);
					dropDownStyle = value;
					AfterChangeProperty(c_DropDownStyleProperty, oldValue, value);
				}
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenderInputComboBoxItems Items
		{
			get{return items;}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AcceptsReturn
		{
			get{return acceptsReturn;}
			set
			{
				if (acceptsReturn != value)
				{
					object oldValue = acceptsReturn;
					BeforeChangeProperty(c_AcceptsReturnProperty, oldValue, value);
					acceptsReturn = value;
					AfterChangeProperty(c_AcceptsReturnProperty, oldValue, value);
				}
			}
		}
		
		[XmlAttribute("t")]
		[System.ComponentModel.DefaultValue("")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string XmlText
		{
			get {return Text;}
			// The getter reads Text while the setter writes RawValue, so the two sides of this XML
			// property go through different members.
			set {this.RawValue = value;}
		}
		[XmlAttribute("pc")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.ComponentModel.DefaultValue(c_DefaultPasswordCharValue)]
		public char XmlPasswordChar
		{
			get {return passwordChar;}
			set {passwordChar = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.ComponentModel.DefaultValue(c_DefaultDropDownStyleValue)]
		[XmlAttribute("s")]
		public ComboBoxStyle XmlDropDownStyle
		{
			get {return dropDownStyle;}
			set {dropDownStyle = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute("ar")]
		[System.ComponentModel.DefaultValue(c_DefaultAcceptsReturnValue)]
		public bool XmlAcceptsReturn
		{
			get {return acceptsReturn;}
			set {acceptsReturn = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlElement("it")]
		[System.ComponentModel.DefaultValue(null)]
		public RenderInputComboBoxItems XmlItems
		{
			get {return items;}
			// Re-points the incoming collection's owner at this combo box so deserialized items
			// refer back to it.
			set {this.items = value; items.OwningComboBox = this;}
		}
		#endregion

		// data members

		private char passwordChar = c_DefaultPasswordCharValue;
		private ComboBoxStyle dropDownStyle = c_DefaultDropDownStyleValue;
		private bool acceptsReturn = c_DefaultAcceptsReturnValue;
		private RenderInputComboBoxItems items = null;
		//--------------------------------------------------------------------
	}
}
