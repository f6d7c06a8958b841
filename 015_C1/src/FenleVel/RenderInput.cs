using System;
using System.Xml; // For XML support
using System.Xml.Serialization; // For XML serialization
using System.Drawing; // For management of colors and formatting
using System.IO; // For storage
using System.Text;
using C1.FenleVel.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using C1.TalleRen;
using C1.Util.Win.Win32;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a base class for any input element inside the document
	/// </summary>
	public abstract class RenderInputBase : RenderObject, IValueProvider
	{
		/// <summary>
		/// Flag bits shared with RenderObject's flag word; derived classes may use bits from
		/// c_flgMaxRenderInputBase (0x40) up, and RenderInputButton and RenderInputCheckBox both
		/// start at 64.
		/// </summary>
		internal const int c_flgReadOnly = 0x10;
		internal const int c_flgPrintable = 0x20;
		/// <summary>
		/// First bit that is free for subclasses; any new base flag must stay below this value, or
		/// it will collide with subclass flags.
		/// </summary>
		internal const int c_flgMaxRenderInputBase = 0x40;

		[XmlAttribute("StatusText")]
		string _statusText;
		[XmlAttribute("ToolTip")]
		string _toolTip;
		
		[XmlAttribute("Cursor")]
		Cursor _cursor;

		InputActionCollection _inputActions;
		EventHandler _valueChanged;

		protected abstract object GetValue();
		protected abstract void SetValue(object value);
		protected abstract Type GetControlType();

		/// <summary>
		/// The method is called by a control to get the appropriate size to fit the text it contains.
		/// </summary>
		/// <param name="width">Width returned by a derived class</param>
		/// <param name="height">Height returned by a derived class</param>
		public abstract void GetAutoSize(ref int width, ref int height);

		/// <summary>
		/// Contructs primary render object (window) within the <see cref="C1.C1Printdocument"/> object
		/// </summary>
		public RenderInputBase()
			: this(null)
		{
		}
		/// <summary>
		/// Contructs primary render object (window) within the <see cref="C1.C1Printdocument"/> object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputBase(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Found by name through reflection by the serializer, so the name has to be kept even when
		/// symbols are renamed.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		protected virtual bool ShouldSerializeCursor()
		{
			// Reference comparison: the cursor is written only when it differs from the subclass's
			// default cursor.
			return _cursor != GetDefaultCursor();
		}
		protected override int GetDefaultFlags()
		{
			// Input elements are printable by default; turning this bit off changes the default
			// flags for every subclass.
			return base.GetDefaultFlags() | c_flgPrintable;
		}
		protected virtual Cursor GetDefaultCursor()
		{
			return Cursors.Default;
		}

		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			// The cursor is set after base initialization, so the virtual GetDefaultCursor of the
			// subclass decides the starting cursor.
			_cursor = GetDefaultCursor();
		}
		/// <summary>
		/// Input elements are laid out as one piece that cannot be split; any splitting behavior is
		/// rejected here and the value is never stored.
		/// </summary>
		protected override void SetSplitHorzBehavior(SplitBehaviorEnum value)
		{
			if (value == SplitBehaviorEnum.SplitIfLarge ||
				value == SplitBehaviorEnum.SplitIfNeeded ||
				value == SplitBehaviorEnum.SplitNewPage)
			{
				throw new ArgumentException(Strings.RenderInputBase.Errors.SplittingNotSupported);
			}
		}
		/// <summary>
		/// Same rule as the horizontal case: splitting across pages is rejected for input elements.
		/// </summary>
		protected override void SetSplitVertBehavior(SplitBehaviorEnum value)
		{
			if (value == SplitBehaviorEnum.SplitIfLarge ||
				value == SplitBehaviorEnum.SplitIfNeeded ||
				value == SplitBehaviorEnum.SplitNewPage)
			{
				throw new ArgumentException(Strings.RenderInputBase.Errors.SplittingNotSupported);
			}
		}

		/// <summary>
		/// Assigns the given render object to current one
		/// </summary>
		/// <param name="source"><see cref="C1.FenleVel.RenderObject"/> object to assign</param>
		/// <param name="assignDataBinding">True if DateBinding should be assigned</param>
		/// <param name="assignChildren">True if children should be assigned</param>
		/// <param name="assignAnchors">True if Anchors should be assigned</param>
		/// <param name="assignHyperlink">True if Hyperlink should be assigned</param>
		/// <param name="assignName">True if Name should be assigned</param>
		/// <param name="assignStyle">True if Style should be assigned</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// The source may be any RenderObject; the input-specific state is copied only when the
			// source is also an input element.
			RenderInputBase ri = source as RenderInputBase;
			if (ri != null)
			{
				// common
				_statusText = ri._statusText;
				this._toolTip = ri._toolTip;
				this._cursor = ri._cursor;
				// clone input actions
				if (ri.HasInputActions)
				{
					// The same InputAction instances are added, not copies, so the two objects
					// share action items; actions already present on this object are kept and the
					// new ones are appended after them.
					foreach (InputAction ia in ri._inputActions)
					{
						this.InputActions.Add(ia);
					}
				}
				else
				{
					// Only clears when the source has no actions, so an empty source drops this
					// object's actions, while a non-empty source merges into them.
					_inputActions = null;
				}
			}
		}

		/// <summary>
		/// Determines if input is read-only
		/// </summary>
		/// <remarks>
		/// <para>Read-only input is not even active in the preview control or the viewer</para>
		/// </remarks>
		public bool ReadOnly
		{
			get
			{
				return GetFlag(c_flgReadOnly);
			}
			set
			{
				SetFlag(c_flgReadOnly, value);
			}
		}

		/// <summary>
		/// Not yet supported
		/// </summary>
		public bool Printable
		{
			get
			{
				return GetFlag(c_flgPrintable);
			}
			set
			{
				SetFlag(c_flgPrintable, value);
			}
		}
		
		/// <summary>
		/// Gets ot sets status text
		/// </summary>
		public string StatusText
		{
			get
			{
				// Null is stored but never returned; readers always see an empty string.
				return _statusText != null ? _statusText : string.Empty;
			}
			set
			{
				_statusText = value;
			}
		}

		/// <summary>
		/// Gets ot sets tooltip text
		/// </summary>
		public string ToolTip
		{
			get
			{
				return _toolTip != null ? _toolTip : string.Empty;
			}
			set
			{
				_toolTip = value;
			}
		}

		/// <summary>
		/// Gets ot sets cursor shape
		/// </summary>
		public Cursor Cursor
		{
			get
			{
				return _cursor;
			}
			set
			{
				_cursor = value;
			}
		}

		/// <summary>
		/// Represents actions associated with the input element
		/// </summary>
		[XmlElement]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		public InputActionCollection InputActions
		{
			get
			{
				if (_inputActions == null)
				{
					// Created lazily so that objects without actions carry no collection; use
					// HasInputActions to check without allocating one.
					_inputActions = new InputActionCollection();
				}
				return _inputActions;
			}
		}

		/// <summary>
		/// Returns true if the input actions collection has aby actions inside
		/// </summary>
		public bool HasInputActions
		{
			get
			{
				// A collection that was created but left empty counts as having no actions.
				return _inputActions != null && _inputActions.Count > 0;
			}
		}

		/// <summary>
		/// Raises the local ValueChanged event first and then notifies the owning document; an
		/// element not attached to a document only raises the event.
		/// </summary>
		protected void OnValueChanged()
		{
			if (_valueChanged != null)
			{
				_valueChanged(this, EventArgs.Empty);
			}
			if (Document != null)
			{
				Document.OnInputValueChanged(this);
			}
		}

		/// <summary>
		/// Copies the style onto the live control; subclasses call this first and then override
		/// specific properties.
		/// </summary>
		protected virtual void InitControl(Control control)
		{
			control.Font = this.Style.Font;
			control.ForeColor = Utils.FromWpfColor(this.Style.TextColor);
			Color c = Utils.FromWpfColor(this.Style.BackColor);
			// An empty style back color turns into white for the control, because an empty color
			// cannot be assigned to it.
			control.BackColor = GraphicsUtils.IsColorEmpty(c) ? Color.White : c;
			control.Cursor = Cursor;
			IScalableControl sc = control as IScalableControl;
			if (sc != null)
			{
				// Dereferences Document with no null check, so a scalable control can be
				// initialized only for an element that belongs to a document.
				sc.FormsStyle = Document.FormsStyle;
			}
		}

		/// <summary>
		/// The base type produces no PDF form field; each subclass returns its own field type.
		/// </summary>
		internal virtual TorveRexAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return TorveRexAcrofieldType.None;
		}
		internal virtual TorveRexAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			if (ReadOnly)
			{
				return TorveRexAcrofieldFlags.ReadOnly;
			}
			return TorveRexAcrofieldFlags.None;
		}
		internal virtual ContentAlignment AcrofieldInfoGetValueAlingment(RenderFragment rf)
		{
			return ContentAlignment.TopLeft;
		}
		/// <summary>
		/// -1 means the field is not part of any group.
		/// </summary>
		internal virtual int AcrofieldInfoGetGroupIndex(RenderFragment rf)
		{
			return -1;
		}
		internal virtual string AcrofieldInfoGetValue(RenderFragment rf)
		{
			return string.Empty;
		}
		internal virtual string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return string.Empty;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			// Every input element builds an input fragment, which is the object the Acrofield
			// methods receive.
			RenderFragment rf = new RenderInputFragment(this);
			this.BuildMainFragmentProcessChildren(rf);
			return rf;
		}

		public virtual bool IsControlNeededParentForWmPrint()
		{
			return true;
		}
		public virtual bool IsResetSelectionNeeded()
		{
			return false;
		}

		/// <summary>
		/// Creates a new control on each call; the caller owns it and is responsible for disposing
		/// it.
		/// </summary>
		public Control CreateControl()
		{
			Type type = GetControlType();
			// The type from GetControlType must have a public parameterless constructor and derive
			// from Control.
			Control control = (Control)Activator.CreateInstance(type);
			InitControl(control);
			return control;
		}

		object IValueProvider.Value
		{
			get
			{
				return GetValue();
			}
			set
			{
				SetValue(value);
			}
		}

		event EventHandler IValueProvider.ValueChanged
		{
			add
			{
				_valueChanged += value;
			}
			remove
			{
				_valueChanged -= value;
			}
		}
	}

	/// <summary>
	/// Represents a button input control
	/// </summary>
	/// <remarks>
	/// <para>This object is active input, i.e. is valid only for the preview control and the viewer</para>
	/// </remarks>
	public class RenderInputButton : RenderInputButtonBase
	{
		/// <summary>
		/// Bit 64 is this subclass's first own flag, right after c_flgMaxRenderInputBase; it shares
		/// that value with c_flgChecked in a sibling class.
		/// </summary>
		internal const int c_flgAcceptButton = 64;
		internal const int c_flgMaxRenderInputButton = 128;

		/// <summary>
		/// Contructs new button object
		/// </summary>
		public RenderInputButton()
			: this(null)
		{
		}
		/// <summary>
		/// Contructs new button object
		/// </summary>
		/// <param name="text">Button text</param>
		public RenderInputButton(string text)
			: this(null, text)
		{
		}
		/// <summary>
		/// Contructs new button object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButton(C1PrintDocument document)
			: base(document)
		{
		}
		/// <summary>
		/// Contructs new button object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		/// <param name="text">Button text</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButton(C1PrintDocument document, string text)
			: this(document)
		{
			this.Text = text;
		}

		/// <summary>
		/// Assigns the given render object to current one
		/// </summary>
		/// <param name="source"><see cref="C1.FenleVel.RenderObject"/> object to assign</param>
		/// <param name="assignDataBinding">True if DateBinding should be assigned</param>
		/// <param name="assignChildren">True if children should be assigned</param>
		/// <param name="assignAnchors">True if Anchors should be assigned</param>
		/// <param name="assignHyperlink">True if Hyperlink should be assigned</param>
		/// <param name="assignName">True if Name should be assigned</param>
		/// <param name="assignStyle">True if Style should be assigned</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
		}

		/// <summary>
		/// Determines wether the button is default button
		/// </summary>
		public bool AcceptButton
		{
			get
			{
				return GetFlag(c_flgAcceptButton);
			}
			set
			{
				SetFlag(c_flgAcceptButton, value);
			}
		}

		/// <summary>
		/// A button carries no value: reads give null and writes are ignored.
		/// </summary>
		protected override object GetValue()
		{
			return null;
		}
		protected override void SetValue(object value)
		{
		}
		protected override Type GetControlType()
		{
			return typeof(ScalableButton);
		}
		protected override void InitControl(Control control)
		{
			base.InitControl(control);
			Color c = Utils.FromWpfColor(this.Style.BackColor);
			// Overrides the white fallback from the base: a button with no back color gets the
			// system control color.
			control.BackColor = GraphicsUtils.IsColorEmpty(c) ? Control.DefaultBackColor : c;
		}
		internal override TorveRexAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return TorveRexAcrofieldType.PushButton;
		}
		internal override TorveRexAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			return base.AcrofieldInfoGetFlags(rf);
		}
		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return base.AcrofieldInfoGetOtherInfo(rf);
		}

		public override void GetAutoSize(ref int width, ref int height)
		{
			using (Style.FontRef fr = this.Style.GetFont())
			{
				// The size depends only on the text and font; the values passed in are
				// overwritten.
				Size size = ScalableButton.GetAutoSize(Text, fr);
				width = size.Width;
				height = size.Height;
			}
		}
	}

	/// <summary>
	/// Represents a check box input control
	/// </summary>
	/// <remarks>
	/// <para>This object is active input, i.e. is valid only for the preview control and the viewer</para>
	/// </remarks>
	public class RenderInputCheckBox : RenderInputButtonBase
	{
		/// <summary>
		/// Same bit value as the button's accept flag; this is fine because the two are separate
		/// classes.
		/// </summary>
		internal const int c_flgChecked = 64;
		internal const int c_flgMaxRenderInputCheckBox = 128;

		/// <summary>
		/// Contructs new object
		/// </summary>
		public RenderInputCheckBox()
			: this(null)
		{
		}
		/// <summary>
		/// Contructs new object
		/// </summary>
		/// <param name="text">Check box text</param>
		public RenderInputCheckBox(string text)
			: this(null, text)
		{
		}
		/// <summary>
		/// Contructs new object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputCheckBox(C1PrintDocument document)
			: base(document)
		{
		}
		/// <summary>
		/// Contructs new object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		/// <param name="text">Check box text</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputCheckBox(C1PrintDocument document, string text)
			: this(document)
		{
			Text = text;
		}

		protected override void InitRenderObject()
		{
			base.InitRenderObject();
		}
		protected override ContentAlignment GetDefaultTextAlign()
		{
			return ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// Assigns the given render object to current one
		/// </summary>
		/// <param name="source"><see cref="C1.FenleVel.RenderObject"/> object to assign</param>
		/// <param name="assignDataBinding">True if DateBinding should be assigned</param>
		/// <param name="assignChildren">True if children should be assigned</param>
		/// <param name="assignAnchors">True if Anchors should be assigned</param>
		/// <param name="assignHyperlink">True if Hyperlink should be assigned</param>
		/// <param name="assignName">True if Name should be assigned</param>
		/// <param name="assignStyle">True if Style should be assigned</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputCheckBox ricb = source as RenderInputCheckBox;
			if (ricb != null)
			{
				_checkAlign = ricb._checkAlign;
				_checkMarkStyle = ricb._checkMarkStyle;
			}
		}

		/// <summary>
		/// Determines wether the control is checked
		/// </summary>
		public bool Checked
		{
			get
			{
				return GetFlag(c_flgChecked);
			}
			set
			{
				// Fires a change notification only on a real change, so setting the same value
				// twice raises nothing.
				if (Checked != value)
				{
					SetFlag(c_flgChecked, value);
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Checkmark sttle
		/// </summary>
		public CheckMarkStyleEnum CheckMarkStyle
		{
			get
			{
				return _checkMarkStyle;
			}
			set
			{
				_checkMarkStyle = value;
			}
		}

		/// <summary>
		/// Text alignment
		/// </summary>
		public ContentAlignment CheckAlign
		{
			get
			{
				return _checkAlign;
			}
			set
			{
				_checkAlign = value;
			}
		}

		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return Text;
		}
		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			// The PDF value is the literal string "True" or "False".
			return Checked ? @"True" : @"False";
		}

		protected override object GetValue()
		{
			return Checked;
		}
		protected override void SetValue(object value)
		{
			// Throws when the value is null or not a bool, because of the unboxing cast.
			Checked = (bool)value;
		}
		protected override Type GetControlType()
		{
			return typeof(ScalableCheckBox);
		}
		protected override void InitControl(Control control)
		{
			base.InitControl(control);
			ScalableCheckBox cb = control as ScalableCheckBox;
			if (cb != null)
			{
				cb.ReadOnly = this.ReadOnly;
				cb.Checked = this.Checked;
				cb.CheckAlign = this._checkAlign;
				cb.CheckMarkStyle = this._checkMarkStyle;
			}
		}

		internal override TorveRexAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return TorveRexAcrofieldType.CheckBox;
		}
		internal override TorveRexAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			return base.AcrofieldInfoGetFlags(rf);
		}

		public override void GetAutoSize(ref int width, ref int height)
		{
			using (Style.FontRef fr = this.Style.GetFont())
			{
				// Unlike the button, the size also depends on where the text and the check mark
				// are aligned.
				Size size = ScalableCheckBox.GetAutoSize(Text, fr, TextAlign, _checkAlign);
				width = size.Width;
				height = size.Height;
			}
		}

		[XmlAttribute("CheckAlign")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		private ContentAlignment _checkAlign = ContentAlignment.MiddleLeft;

		[XmlAttribute("CheckMarkStyle")]
		[DefaultValue(CheckMarkStyleEnum.Default)]
		private CheckMarkStyleEnum _checkMarkStyle;
	}

	/// <summary>
	/// Represents a collection of <see cref="C1.FenleVel.RenderInputComboBoxItem"/> objects
	/// </summary>
	public class RenderInputComboBoxItemCollection : CollectionBase
	{
		/// <summary>
		/// Adds an <see cref="C1.FenleVel.RenderInputComboBoxItem"/> to the collection
		/// </summary>
		/// <param name="item">object to add</param>
		/// <returns>index of the added object</returns>
		public int Add(RenderInputComboBoxItem item)
		{
			return InnerList.Add(item);
		}

		/// <summary>
		/// Adds an <see cref="C1.FenleVel.RenderInputComboBoxItem"/> to the collection
		/// </summary>
		/// <param name="itemText">Text for the item</param>
		/// <returns>index of the added object</returns>
		/// <seealso cref="C1.FenleVel.RenderInputComboBoxItem"/>
		public int Add(string itemText)
		{
			return Add(new RenderInputComboBoxItem(itemText));
		}

		/// <summary>
		/// Inserts an <see cref="C1.FenleVel.RenderInputComboBoxItem"/> to the collection
		/// </summary>
		/// <param name="index">Index of object before which insert new one</param>
		/// <param name="item">Object to insert</param>
		public void Insert(int index, RenderInputComboBoxItem item)
		{
			InnerList.Insert(index, item);
		}

		/// <summary>
		/// Removes an item from the collection
		/// </summary>
		/// <param name="item">Item to remove</param>
		public void Remove(RenderInputComboBoxItem item)
		{
			InnerList.Remove(item);
		}

		/// <summary>
		/// Gets index of the item
		/// </summary>
		/// <param name="item">Item to get index for</param>
		/// <returns>index or -1 if not found</returns>
		public int IndexOf(RenderInputComboBoxItem item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Gets an item by index
		/// </summary>
		public RenderInputComboBoxItem this[int index]
		{
			get
			{
				return (RenderInputComboBoxItem)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}
	}

	/// <summary>
	/// Represents a combo box input control
	/// </summary>
	/// <remarks>
	/// <para>This object is active input, i.e. is valid only for the preview control and the viewer</para>
	/// </remarks>
	public class RenderInputComboBox : RenderInputBase
	{
		/// <summary>
		/// Reuses bit 0x10, the same bit as RenderInputBase.c_flgReadOnly, so setting AcceptsReturn
		/// also changes ReadOnly.
		/// </summary>
		internal const int c_FlgAcceptReturn = 0x10;
		internal const int c_FlgMaxRenderInputComboBox = 0x20;
		
		/// <summary>
		/// Contructs new object
		/// </summary>
		public RenderInputComboBox()
			: this(null)
		{
		}
		/// <summary>
		/// Contructs new object
		/// </summary>
		/// <param name="items">Array of items to initialize a drop combo control</param>
		public RenderInputComboBox(params string[] items)
			: this(null, items)
		{
		}
		/// <summary>
		/// Contructs new object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputComboBox(C1PrintDocument document)
			: base(document)
		{
		}
		/// <summary>
		/// Contructs new object
		/// </summary>
		/// <param name="document"><see cref="C1.C1Printdocument"/> object where the render object is located</param>
		/// <param name="items">Array of items to initialize a drop combo control</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputComboBox(C1PrintDocument document, params string[] items)
			: this(document)
		{
			// A null array adds no items; null entries inside the array are passed on to Add as
			// they are.
			if (items != null)
			{
				foreach (string item in items)
				{
					Items.Add(item);
				}
			}
		}

		protected override Cursor GetDefaultCursor()
		{
			return Cursors.Default;
		}

		/// <summary>
		/// Assigns the given render object to current one
		/// </summary>
		/// <param name="source"><see cref="C1.FenleVel.RenderObject"/> object to assign</param>
		/// <param name="assignDataBinding">True if DateBinding should be assigned</param>
		/// <param name="assignChildren">True if children should be assigned</param>
		/// <param name="assignAnchors">True if Anchors should be assigned</param>
		/// <param name="assignHyperlink">True if Hyperlink should be assigned</param>
		/// <param name="assignName">True if Name should be assigned</param>
		/// <param name="assignStyle">True if Style should be assigned</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputComboBox ricb = source as RenderInputComboBox;
			if (ricb != null)
			{
				// common
				_passwordChar = ricb._passwordChar;
				// The field is copied directly, so no change notification is raised during the
				// assignment.
				_text = ricb._text;
				_dropDownStyle = ricb._dropDownStyle;
				// items
				if (ricb.HasItems)
				{
					foreach (RenderInputComboBoxItem rici in ricb.Items)
					{
						// Item instances are shared with the source and appended to any items
						// already present.
						Items.Add(rici);
					}
				}
				else
				{
					_items = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets text of the control
		/// </summary>
		public string Text
		{
			get
			{
				return _text != null ? _text : string.Empty;
			}
			set
			{
				// An ordinal reference-or-value comparison; changing null to an empty string still
				// counts as a change and raises the event.
				if (_text != value)
				{
					_text = value;
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Password char (valid if DropDownStyle = ComboBoxStyle.DropDownList)
		/// </summary>
		public char PasswordChar
		{
			get
			{
				return _passwordChar;
			}
			set
			{
				_passwordChar = value;
			}
		}
		/// <summary>
		/// Gets or sets <see cref="System.Windows.Forms.ComboBoxStyle"/> of the control
		/// </summary>
		public ComboBoxStyle DropDownStyle
		{
			get
			{
				return _dropDownStyle;
			}
			set
			{
				_dropDownStyle = value;
			}
		}
		/// <summary>
		/// Represents a collection of <see cref="C1.FenleVel.RenderInputComboBoxItem"/> objects
		/// </summary>
		[XmlElement()]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		public RenderInputComboBoxItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					_items = new RenderInputComboBoxItemCollection();
				}
				return _items;
			}
		}
		/// <summary>
		/// Returns true if the items collection has a least one item
		/// </summary>
		public bool HasItems
		{
			get
			{
				return _items != null && _items.Count > 0;
			}
		}

		[Obsolete("Not supported")]
		public bool AcceptsReturn
		{
			get
			{
				return GetFlag(c_FlgAcceptReturn);
			}
			set
			{
				SetFlag(c_FlgAcceptReturn, value);
			}
		}

		protected override object GetValue()
		{
			return Text;
		}
		protected override void SetValue(object value)
		{
			// Anything that is not a string becomes null, and the getter then reports it as an
			// empty string.
			Text = value as string;
		}
		protected override Type GetControlType()
		{
			return typeof(ScalableComboBox);
		}
		protected override void InitControl(Control control)
		{
			base.InitControl(control);
			ScalableComboBox cb = control as ScalableComboBox;
			if (cb != null)
			{
				cb.DropDownStyle = DropDownStyle;
				cb.PasswordChar = PasswordChar;
				// Cleared before filling so the control mirrors Items exactly, even when it
				// already held items.
				cb.Items.Clear();
				if (HasItems)
				{
					foreach (RenderInputComboBoxItem rici in Items)
					{
						cb.Items.Add(rici);
					}
				}
				// The text is set after the items are added, so it can match one of the items in
				// the list.
				cb.Text = Text;
				cb.ReadOnly = ReadOnly;
			}
		}
		internal override TorveRexAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return TorveRexAcrofieldType.Combo;
		}
		internal override TorveRexAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			TorveRexAcrofieldFlags retval = base.AcrofieldInfoGetFlags(rf);
			// Any non-zero password character marks the PDF field as a password field.
			if (_passwordChar != '\0')
			{
				retval |= TorveRexAcrofieldFlags.Password;
			}
			return retval;
		}
		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			// Returns the raw field, so it can be null, unlike the Text property.
			return _text;
		}
		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			if (Items.Count <= 0)
			{
				return string.Empty;
			}
			// Item texts are joined with the 0x01 character, for example "A", "B", "C" gives
			// A\x01B\x01C; an item text that contains 0x01 cannot be split apart again.
			StringBuilder sb = new StringBuilder(Items[0].Text);
			for (int i = 1; i < Items.Count; i++)
			{
				sb.Append('\x0001');
				sb.Append(Items[i].Text);
			}
			return sb.ToString();
		}

		public override bool IsResetSelectionNeeded()
		{
			return true;
		}

		public override void GetAutoSize(ref int width, ref int height)
		{
			using (Style.FontRef fr = this.Style.GetFont())
			{
				// The width is the widest of the current text and all item texts; the height comes
				// from the current text alone.
				Size size = ScalableComboBox.GetAutoSize(Text, fr);
				for (int i = 0; i < Items.Count; i++)
				{
					Size s = ScalableComboBox.GetAutoSize(Items[i].Text, fr);
					size.Width = Math.Max(size.Width, s.Width);
				}
				height = size.Height;
				width = size.Width;
			}
		}

		[XmlAttribute("Text")]
		string _text;

		[XmlAttribute("PasswordChar")]
		[DefaultValue('\0')]
		char _passwordChar;

		[XmlAttribute("DropDownStyle")]
		[DefaultValue(ComboBoxStyle.DropDown)]
		ComboBoxStyle _dropDownStyle = ComboBoxStyle.DropDown;

		RenderInputComboBoxItemCollection _items;
	}
}
