using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Util;
using C1.FenleVel.Serialization;
using static C1.Util.Win.Win32;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
	#region RenderInputRadioButton

	/// <summary>
	/// Represents a radio button.
	/// Radio button field.
	/// </summary>
	public class RenderInputRadioButton : RenderInputButtonBase
	{
		#region designer support

		#region general & XmlSerialization

		/// <summary>
		/// Bit value passed to GetFlag and SetFlag. It must not overlap ReservedFlag or any other
		/// bit used for this object.
		/// </summary>
		internal const int CheckedFlag = 0x40;
		internal const int ReservedFlag = 0x80;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int RadioSerializationId = 3001;
		/// <summary>
		/// Ids tag properties in the native stream and are matched in NS_DeserializeProp.
		/// Renumbering breaks loading of documents saved earlier.
		/// </summary>
		private const int NSPROP_GroupIndex = 3001;
		private const int NSPROP_CheckAlign = 3002;

		[XmlAttribute("GroupIndex")]
		[DefaultValue(-1)]
		private int _groupIndex = -1;

		[XmlAttribute("CheckAlign")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		private ContentAlignment _checkAlign = ContentAlignment.MiddleLeft;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class.
		/// </summary>
		public RenderInputRadioButton()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class to the specified text.
		/// </summary>
		/// <param name="text">The text of the radio button.</param>
		public RenderInputRadioButton(string text)
			: this((C1PrintDocument)null, text)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class to the specified name and text.
		/// </summary>
		/// <param name="name">The name of the radio button.</param>
		/// <param name="text">The text of the radio button.</param>
		public RenderInputRadioButton(string name, string text)
			: this((C1PrintDocument)null, name, text)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class to the specified name, text and group index.
		/// </summary>
		/// <param name="name">The name of the radio button.</param>
		/// <param name="text">The text of the radio button.</param>
		/// <param name="groupIndex">The group index of the radio button.</param>
		public RenderInputRadioButton(string name, string text, int groupIndex)
			: this((C1PrintDocument)null, name, text, groupIndex)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class to the specified text and group index.
		/// </summary>
		/// <param name="text">The text of the radio button.</param>
		/// <param name="groupIndex">The group index of the radio button.</param>
		public RenderInputRadioButton(string text, int groupIndex)
			: this((C1PrintDocument)null, text, groupIndex)
		{
		}

		#endregion

		#region xml deserialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document, string text)
			: this(document)
		{
			this.Text = text;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document, string name, string text)
			: this(document, text)
		{
			this.Name = name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document, string name, string text, int groupIndex)
			: this(document, name, text)
		{
			_groupIndex = groupIndex;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document, string text, int groupIndex)
			: this(document, text)
		{
			_groupIndex = groupIndex;
		}

		#endregion

		#region XmlSerialization

		internal override void NS_Serialize(NativeWriter writer)
		{
			// serialize base properties
			base.NS_Serialize(writer);

			// serialize own properties
			writer.WriteInt32IfChanged(NSPROP_GroupIndex, _groupIndex, -1);
			// The default must match the _checkAlign initializer, otherwise an omitted value loads
			// differently from what was saved.
			writer.WriteLongIfChanged(NSPROP_CheckAlign, (int)_checkAlign, (int)ContentAlignment.MiddleLeft);
		}

		internal override void NS_DeserializeProp(NativeReader reader)
		{
			switch (reader.FormatVersion)
			{
				case NSPROP_GroupIndex:
					_groupIndex = reader.ReadInt32();
					break;
				case NSPROP_CheckAlign:
					_checkAlign = (ContentAlignment)(int)reader.ReadLongValue();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Walks ro and all of its descendants depth-first. Every radio button in groupIndex is
		/// unchecked except this one and checkedRb. Unchecking goes through the Checked setter with
		/// false, which never starts another walk.
		/// </summary>
		private void CheckNeighbourhoodRadioButtons(RenderObject ro, RenderInputRadioButton checkedRb, int groupIndex)
		{
			// uncheck group
			if (ro != this)
			{
				RenderInputRadioButton rb = ro as RenderInputRadioButton;
				if (rb != null && rb.GroupIndex == groupIndex && rb != checkedRb)
				{
					rb.Checked = false;
				}
			}

			// check child ro's
			if (ro.HasChildren)
			{
				foreach (RenderObject child in ro.Children)
				{
					this.CheckNeighbourhoodRadioButtons(child, checkedRb, groupIndex);
				}
			}
		}

		/// <summary>
		/// Creates new RenderObject instance.
		/// </summary>
		/// <returns>The created instance.</returns>
		protected override RenderObject CreateSame()
		{
			return new RenderInputRadioButton(this.Document);
		}

		/// <summary>
		/// Initializes this render object.
		/// </summary>
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
		}

		/// <summary>
		/// Gets default text alignment.
		/// </summary>
		/// <returns>Default text alignment.</returns>
		protected override ContentAlignment GetDefaultTextAlign()
		{
			return ContentAlignment.MiddleLeft;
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

			RenderInputRadioButton src = source as RenderInputRadioButton;
			if (src != null)
			{
				_checkAlign = src._checkAlign;
				_groupIndex = src._groupIndex;
			}
		}

		/// <summary>
		/// Gets or sets whether the radio button is checked.
		/// </summary>
		public bool Checked
		{
			get { return GetFlag(CheckedFlag); }
			set
			{
				// This guard keeps OnValueChanged from firing, and the group walk from repeating,
				// when the state is unchanged.
				if (this.Checked != value)
				{
					SetFlag(CheckedFlag, value);
					this.OnValueChanged();

					// make all other radio buttons in group unchecked
					if (this.Document != null && value)
					{
						// Page headers, footers, watermarks and overlays of every layout are
						// searched as well as the body, so a group can span them.
						foreach (PageLayout pl in this.Document.PageLayouts)
						{
							if (pl != null)
							{
								if (pl.PageFooter != null)
									CheckNeighbourhoodRadioButtons(pl.PageFooter, this, this.GroupIndex);
								if (pl.PageHeader != null)
									CheckNeighbourhoodRadioButtons(pl.PageHeader, this, this.GroupIndex);
								if (pl.Watermark != null)
									CheckNeighbourhoodRadioButtons(pl.Watermark, this, this.GroupIndex);
								if (pl.Overlay != null)
									CheckNeighbourhoodRadioButtons(pl.Overlay, this, this.GroupIndex);
							}
						}
						// The body itself is not passed in, only its children, each searched
						// recursively.
						if (this.Document.Body.HasChildren)
						{
							foreach (RenderObject child in this.Document.Body.Children)
							{
								CheckNeighbourhoodRadioButtons(child, this, this.GroupIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates where the check mark will be displayed within the button.
		/// </summary>
		public ContentAlignment CheckAlign
		{
			get { return _checkAlign; }
			set { _checkAlign = value; }
		}

		/// <summary>
		/// Indicates the radio buttons group.
		/// </summary>
		public int GroupIndex
		{
			get { return _groupIndex; }
			set { _groupIndex = value; }
		}

		/// <summary>
		/// Gets editing control value.
		/// </summary>
		protected override object GetValue()
		{
			return this.Checked;
		}

		/// <summary>
		/// Sets editing control value.
		/// </summary>
		protected override void SetValue(object value)
		{
			// The cast throws if value is null or not a bool.
			this.Checked = (bool)value;
		}

		/// <summary>
		/// Retrieves the editing control type.
		/// </summary>
		protected override Type GetControlType()
		{
			return typeof(RadioButtonControl);
		}

		/// <summary>
		/// Initializes editing control.
		/// </summary>
		/// <param name="control">The editing control to initialize.</param>
		/// <param name="context">The script context.</param>
		protected override void InitControl(Control control, IScriptContext context)
		{
			base.InitControl(control, context);
			RadioButtonControl c = control as RadioButtonControl;
			if (c != null)
			{
				c.AutoCheckSuppressed = this.ReadOnly;
				c.Checked = this.Checked;
				c.CheckAlign = _checkAlign;
				c.SelectedIndex = _groupIndex;
			}
		}

		internal override string GetDisplayText(RenderFragment fragment)
		{
			return this.Text;
		}

		internal override string GetCheckedText(RenderFragment fragment)
		{
			// These strings are the checked state reported for export.
			if (!this.Checked)
				return "False";
			return "True";
		}

		internal override TorveRexAcrofieldType GetPdfFieldType(RenderFragment fragment)
		{
			return TorveRexAcrofieldType.Button;
		}

		internal override TorveRexAcrofieldFlags GetPdfFieldFlags(RenderFragment fragment)
		{
			return base.GetPdfFieldFlags(fragment);
		}

		internal override int GetGroupIndexValue(RenderFragment fragment)
		{
			return this.GroupIndex;
		}


		/// <summary>
		/// Gets the desirable size of the object.
		/// </summary>
		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = this.Style.GetFont(context))
			{
				// The size depends on both the text alignment and the check mark position, so
				// changing CheckAlign can change the auto size.
				Size desiredSize = RadioButtonControl.MeasureRadioSize(this.Text, (Font)font, this.TextAlign, _checkAlign);
				width = desiredSize.Width;
				height = desiredSize.Height;
			}
		}

		#endregion
	}

	#endregion
}
