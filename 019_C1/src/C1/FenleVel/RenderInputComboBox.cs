using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Xml.Serialization;

using C1.Util;
using C1.FenleVel.Serialization;
using static C1.Util.Win.Win32;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
	#region RenderInputComboBoxItemCollection

	/// <summary>
	/// Represents a collection of items for <see cref="RenderInputComboBox"/>.
	/// </summary>
	public class RenderInputComboBoxItemCollection : CollectionBase
	{
		/// <summary>
		/// Adds an item to the end of the collection.
		/// </summary>
		/// <param name="item">The <see cref="RenderInputComboBoxItem"/> to add to the collection.</param>
		public int Add(RenderInputComboBoxItem item)
		{
			return InnerList.Add(item);
		}

		/// <summary>
		/// Adds an item with the specified text to the end of the collection.
		/// </summary>
		/// <param name="itemText">The text of the item to add to the collection.</param>
		public int Add(string itemText)
		{
			return Add(new RenderInputComboBoxItem(itemText));
		}

		/// <summary>
		/// Inserts an item into the collection at the specified index.
		/// </summary>
		/// <param name="index">The location in the collection to insert the <see cref="RenderInputComboBoxItem"/>.</param>
		/// <param name="item">The <see cref="RenderInputComboBoxItem"/> to insert into the list.</param>
		public void Insert(int index, RenderInputComboBoxItem item)
		{
			InnerList.Insert(index, item);
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="item">The item to remove from the collection.</param>
		public void Remove(RenderInputComboBoxItem item)
		{
			InnerList.Remove(item);
		}

		/// <summary>
		/// Determines the index of a specified item in the collection.
		/// </summary>
		/// <param name="item">The item to locate.</param>
		/// <returns>The index of the specified item.</returns>
		public int IndexOf(RenderInputComboBoxItem item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		public RenderInputComboBoxItem this[int index]
		{
			get { return (RenderInputComboBoxItem)(InnerList[index]); }
			set { InnerList[index] = value; }
		}
	}

	#endregion

	#region RenderInputComboBox

	/// <summary>
	/// Represents a combo box.
	/// </summary>
	public class RenderInputComboBox : RenderInputBase
	{
		#region designer support

		#region general & XmlSerialization

		/// <summary>
		/// Bit values passed to GetFlag and SetFlag. Each must be a distinct single bit so that
		/// AcceptsReturn and BorderVisible never read or overwrite each other.
		/// </summary>
		internal const int AcceptsReturnFlag = 0x40;
		internal const int BorderHiddenFlag = 0x80;
		internal const int ReservedFlag = 0x100;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int TextSerializationId = 2001;
		/// <summary>
		/// These ids tag each property in the native stream and are matched in NS_DeserializeProp.
		/// Changing a value would make documents saved earlier load the property into the wrong
		/// field, or hand it to the base class.
		/// </summary>
		private const int NSPROP_Text = 2001;
		private const int NSPROP_PasswordChar = 2002;
		private const int NSPROP_DropDownStyle = 2003;
		private const int NSPROP_Items = 2004;

		[XmlAttribute("Text")]
		private string _text;

		[XmlAttribute("PasswordChar")]
		[DefaultValue('\0')]
		private char _passwordChar;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputComboBox"/> class.
		/// </summary>
		public RenderInputComboBox()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputComboBox"/> class to the specified items.
		/// </summary>
		/// <param name="items">The items of the combo box.</param>
		public RenderInputComboBox(params string[] items)
			: this((C1PrintDocument)null, items)
		{
		}

		#endregion

		#region xml deserialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputComboBox(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputComboBox(C1PrintDocument document, params string[] items)
			: this(document)
		{
			if (items != null)
			{
				foreach (string item in items)
				{
					this.Items.Add(item);
				}
			}
		}

		#endregion

		#region XmlSerialization

		internal override void NS_Serialize(NativeWriter writer)
		{
			// serialize base properties
			base.NS_Serialize(writer);

			// serialize own properties
			writer.WriteStringIfNotEmpty(NSPROP_Text, _text);
			// The value is written only when it differs from '\0', the field's default. An omitted
			// entry therefore leaves a loaded instance masking nothing.
			writer.WriteCharIfChanged(NSPROP_PasswordChar, _passwordChar, '\0');
			// The default passed here must match the field initializer. If either is changed
			// alone, a saved DropDown value is omitted and then loads as the other default.
			writer.WriteLongIfChanged(NSPROP_DropDownStyle, (int)_dropDownStyle, (int)ComboBoxStyle.DropDown);
			writer.WriteObjectListField(NSPROP_Items, _items, PlainListSerializer.Instance, false);
		}

		internal override void NS_DeserializeProp(NativeReader reader)
		{
			switch (reader.FormatVersion)
			{
				// Ids not listed here fall through to the base class, so base and own properties
				// share one stream.
				case NSPROP_Text:
					_text = reader.ReadString();
					break;
				case NSPROP_PasswordChar:
					_passwordChar = reader.ReadChar();
					break;
				case NSPROP_DropDownStyle:
					// Stored as a long and narrowed back through int to the enum.
					_dropDownStyle = (ComboBoxStyle)(int)reader.ReadLongValue();
					break;
				case NSPROP_Items:
					// The existing list is passed in so the reader can fill it instead of always
					// replacing it.
					_items = (RenderInputComboBoxItemCollection)reader.ReadObjectWithContext(_items, PlainListSerializer.Instance, typeof(RenderInputComboBoxItemCollection));
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Creates new RenderObject instance.
		/// </summary>
		/// <returns>The created instance.</returns>
		protected override RenderObject CreateSame()
		{
			return new RenderInputComboBox(this.Document);
		}

		/// <summary>
		/// Gets default cursor for this render object.
		/// </summary>
		/// <returns>Default cursor.</returns>
		protected override Cursor GetDefaultCursor()
		{
			return Cursors.Default;
		}

		#endregion

		#region common properties

		/// <summary>
		/// Copies parameters from the specified <see cref="RenderObject"/> to this one.
		/// </summary>
		/// <param name="source">The render object to copy from.</param>
		/// <param name="assignDataBinding">Copy data bindings?</param>
		/// <param name="assignChildren">Copy child render objects?</param>
		/// <param name="assignAnchors">Copy anchors?</param>
		/// <param name="assignHyperlink">Copy hyperlink?</param>
		/// <param name="assignName">Copy name?</param>
		/// <param name="assignStyle">Copy style?</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// A source of any other type contributes only the base properties.
			RenderInputComboBox src = source as RenderInputComboBox;
			if (src != null)
			{
				_passwordChar = src._passwordChar;
				_text = src._text;
				_dropDownStyle = src._dropDownStyle;
				if (src.HasItems)
				{
					foreach (RenderInputComboBoxItem item in src.Items)
					{
						this.Items.Add(item);
					}
				}
				else
				{
					// A source with no items leaves this list null, so HasItems reports false.
					_items = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed in the text area.
		/// </summary>
		public string Text
		{
			get
			{
				// A null field reads as the empty string, so Text never returns null.
				// GetFieldValue reads the raw field and can return null.
				if (_text != null)
					return _text;
				return string.Empty;
			}
			set
			{
				// OnValueChanged fires only on an actual change. Setting null when the field holds
				// "" still counts as a change, though Text reads "" both times.
				if (_text != value)
				{
					_text = value;
					this.OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Indicates the character to use for masking text in combo box where the
		/// characters entered by the user are displayed. The default value of 0
		/// indicates that text is not masked.
		/// </summary>
		public char PasswordChar
		{
			get { return _passwordChar; }
			set { _passwordChar = value; }
		}

		[XmlAttribute("DropDownStyle")]
		[DefaultValue(ComboBoxStyle.DropDown)]
		private ComboBoxStyle _dropDownStyle = ComboBoxStyle.DropDown;
		/// <summary>
		/// Gets or sets the style of combo box.
		/// </summary>
		public ComboBoxStyle DropDownStyle
		{
			get { return _dropDownStyle; }
			set { _dropDownStyle = value; }
		}

		private RenderInputComboBoxItemCollection _items;
		/// <summary>
		/// Gets the collection of items in the combo box.
		/// </summary>
		[XmlElement]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		public RenderInputComboBoxItemCollection Items
		{
			get
			{
				// The list is created on first access. Use HasItems to test for items without
				// allocating one.
				if (_items == null)
					_items = new RenderInputComboBoxItemCollection();
				return _items;
			}
		}

		/// <summary>
		/// Indicates whether the combo box has items in the collection or not.
		/// </summary>
		public bool HasItems
		{
			get { return _items != null && _items.Count > 0; }
		}

		/// <summary>
		/// Indicates whether an ENTER key or Ctrl+ENTER key combination within a
		/// multiline text box appears as the default button. Multiline text boxes
		/// are not supported.
		/// </summary>
		[Obsolete("Not supported")]
		public bool AcceptsReturn
		{
			get { return GetFlag(AcceptsReturnFlag); }
			set { SetFlag(AcceptsReturnFlag, value); }
		}

		/// <summary>
		/// Indicates whether the combo box borders are displayed.
		/// </summary>
		public bool BorderVisible
		{
			// The bit is stored inverted, so the cleared default bit means the border is shown.
			get { return !GetFlag(BorderHiddenFlag); }
			set { SetFlag(BorderHiddenFlag, !value); }
		}

		/// <summary>
		/// Gets editing control value.
		/// </summary>
		/// <returns>The text.</returns>
		protected override object GetValue()
		{
			return this.Text;
		}

		/// <summary>
		/// Sets editing control value.
		/// </summary>
		protected override void SetValue(object value)
		{
			// Any value that is not a string becomes null, which Text then reads back as the empty
			// string.
			this.Text = value as string;
		}

		/// <summary>
		/// Retrieves the editing control type.
		/// </summary>
		protected override Type GetControlType()
		{
			return typeof(ComboBoxControl);
		}

		/// <summary>
		/// Initializes editing control.
		/// </summary>
		/// <param name="control">The editing control to initialize.</param>
		/// <param name="context">The script context.</param>
		protected override void InitControl(Control control, IScriptContext context)
		{
			base.InitControl(control, context);

			ComboBoxControl c = control as ComboBoxControl;
			if (c != null)
			{
				c.DrawBorder = this.BorderVisible;
				c.DropStyle = _dropDownStyle;
				c.PasswordChar = _passwordChar;
				// The control's list is cleared first so items from an earlier initialization
				// don't pile up.
				c.Items.Clear();
				if (this.HasItems)
				{
					foreach (RenderInputComboBoxItem item in this.Items)
					{
						c.Items.Add(item);
					}
				}
				c.Text = this.Text;
				c.IsReadOnly = this.ReadOnly;
			}
		}

		internal override TorveRexAcrofieldType GetPdfFieldType(RenderFragment fragment)
		{
			return TorveRexAcrofieldType.Choice;
		}

		internal override TorveRexAcrofieldFlags GetPdfFieldFlags(RenderFragment fragment)
		{
			TorveRexAcrofieldFlags flags = base.GetPdfFieldFlags(fragment);
			// Any non-zero mask character marks the exported PDF field as a password field.
			if (_passwordChar != '\0')
			{
				flags |= TorveRexAcrofieldFlags.Password;
			}
			return flags;
		}

		internal override string GetFieldValue(RenderFragment fragment)
		{
			return _text;
		}

		internal override string GetItemsText(RenderFragment fragment)
		{
			if (Items.Count <= 0)
				return string.Empty;
			// Item texts are joined with '\x01'. For example, items "A", "B", "C" give
			// "A\x01B\x01C"; no items give "".
			StringBuilder sb = new StringBuilder(Items[0].Text);
			for (int i = 1; i < Items.Count; i++)
			{
				sb.Append('\x01');
				sb.Append(Items[i].Text);
			}
			return sb.ToString();
		}

		internal override bool ShowsBorder(RenderFragment fragment)
		{
			return this.BorderVisible;
		}

		/// <summary>
		/// Indicates that this field renders into its own graphics in the RenderInputBase.DrawControl method.
		/// </summary>
		/// <returns>Returns <c>true</c>.</returns>
		public override bool IsResetSelectionNeeded()
		{
			return true;
		}

		/// <summary>
		/// Gets the desirable size of the object.
		/// </summary>
		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = this.Style.GetFont(context))
			{
				// The width is the widest of Text and every item; the height comes from Text
				// alone. For example, Text 40 wide with items 60 and 30 wide gives a width of 60.
				Size desiredSize = ComboBoxControl.MeasureTextSize(this.Text, (Font)font, this.BorderVisible);

				for (int i = 0; i < this.Items.Count; i++)
				{
					Size desiredItemSize = ComboBoxControl.MeasureTextSize(this.Items[i].Text, (Font)font, this.BorderVisible);
					desiredSize.Width = Math.Max(desiredSize.Width, desiredItemSize.Width);
				}
				height = desiredSize.Height;
				width = desiredSize.Width;
			}
		}
		#endregion
	}

	#endregion
}
