/*
 * Provides a radio-button input object for a print document. The checked state is kept in a flag
 * bit, alongside a group index and a check alignment. These values are copied into a
 * ScalableRadioButton when the interactive control is created, and they are reported to the
 * acrofield export methods. Setting Checked to true walks every page layout's footer, header,
 * watermark and overlay, and then the children of the document body, unchecking each other radio
 * button that has the same group index. A button with no document clears nothing. AssignFrom
 * copies only the alignment and the group index itself and leaves the rest to the base class.
 */
namespace C1.FenleVel
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using C1.FenleVel.Serialization;
	using C1.Util.Win;
	using C1.Util.Win.Win32;

	public class RenderInputRadioButton : RenderInputButtonBase
	{
		#region Flags
		/// <summary>
		/// Bit 64 in the inherited flag word holds the checked state and is read and written only
		/// through GetFlag and SetFlag.
		/// </summary>
		internal const int c_flgChecked = 64;
		/// <summary>
		/// The bit just above c_flgChecked.
		/// </summary>
		internal const int c_flgMaxRenderInputRadioButton = 128;
		#endregion

		#region Fields
		/// <summary>
		/// A value of -1 serves as both the initial value and the declared default, and -1 is
		/// compared like any other index, so all buttons left at -1 form one group.
		/// </summary>
		[DefaultValue(-1), XmlAttribute("GroupIndex")]
		private int _groupIndex = -1;
		[DefaultValue(ContentAlignment.MiddleLeft), XmlAttribute("CheckAlign")]
		private ContentAlignment _checkAlign = ContentAlignment.MiddleLeft;
		#endregion

		#region Constructors
		public RenderInputRadioButton()
			: this((C1PrintDocument)null)
		{
		}
		public RenderInputRadioButton(string text)
			: this((C1PrintDocument)null, text)
		{
		}
		public RenderInputRadioButton(string name, string text)
			: this((C1PrintDocument)null, name, text)
		{
		}
		public RenderInputRadioButton(string name, string text, int groupIndex)
			: this((C1PrintDocument)null, name, text, groupIndex)
		{
		}
		public RenderInputRadioButton(string text, int groupIndex)
			: this((C1PrintDocument)null, text, groupIndex)
		{
		}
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
			// This runs after the chained constructors have set Text and Name, so the group index
			// is the last value written.
			_groupIndex = groupIndex;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputRadioButton(C1PrintDocument document, string text, int groupIndex)
			: this(document, text)
		{
			_groupIndex = groupIndex;
		}
		#endregion

		#region Other
		/// <summary>
		/// Walks the tree under ro depth first and sets Checked to false on every radio button in
		/// groupIndex except this object and rirb. For example, with A and B in group 2 and C in
		/// group 3, checking A clears B but leaves C alone. Because each cleared button receives
		/// false, its own setter never starts another walk.
		/// </summary>
		private void ResetChecked(RenderObject ro, RenderInputRadioButton rirb, int groupIndex)
		{
			if (!object.ReferenceEquals(ro, this))
			{
				RenderInputRadioButton riRadioButton = ro as RenderInputRadioButton;

				if (riRadioButton != null)
				{
					if (riRadioButton.GroupIndex == groupIndex && !object.ReferenceEquals(riRadioButton, rirb))
					{
						riRadioButton.Checked = false;
					}
				}
			}
			// The children are visited even when ro itself was skipped, so buttons nested under
			// this button or under rirb are still reached.
			if (ro.HasChildren)
			{
				foreach (RenderObject roChild in ro.Children)
				{
					ResetChecked(roChild, rirb, groupIndex);
				}
			}
		}
		#endregion

		#region Overrides
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
		}
	    protected override ContentAlignment GetDefaultTextAlign()
	    {
	        return ContentAlignment.MiddleLeft;
	    }
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputRadioButton riRadioButton = source as RenderInputRadioButton;

			if (riRadioButton != null)
			{
				_checkAlign = riRadioButton._checkAlign;
				_groupIndex = riRadioButton._groupIndex;
			}
		}
		#endregion

		#region Public
		public bool Checked
		{
			get
			{
				return this.GetFlag(c_flgChecked);
			}
			set
			{
				// Only a real change proceeds, so setting the current value again fires no
				// OnValueChanged and starts no group walk.
				if (this.Checked != value)
				{
					// The flag is stored before OnValueChanged runs, so handlers already read the
					// new state.
					this.SetFlag(c_flgChecked, value);
					this.OnValueChanged();
					if (null != this.Document)
					{
						// Only checking clears the rest of the group; unchecking leaves the other
						// buttons untouched.
						if (value)
						{
							// Null layouts and null areas are skipped, and each remaining area is
							// searched for buttons in this group.
							foreach (PageLayout pl in this.Document.PageLayouts)
							{
								if (null != pl)
								{
									if (null != pl.PageFooter)
									{
										ResetChecked(pl.PageFooter, this, GroupIndex);
									}
									if (null != pl.PageHeader)
									{
										ResetChecked(pl.PageHeader, this, GroupIndex);
									}
									if (null != pl.Watermark)
									{
										ResetChecked(pl.Watermark, this, GroupIndex);
									}
									if (null != pl.Overlay)
									{
										ResetChecked(pl.Overlay, this, GroupIndex);
									}
								}
							}
							// The body's children are walked rather than the body itself.
							if (this.Document.Body.HasChildren)
							{
								foreach (RenderObject roChild in this.Document.Body.Children)
								{
									ResetChecked(roChild, this, GroupIndex);
								}
							}
						}
					}
				}
			}
		}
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
		public int GroupIndex
		{
			get
			{
				return _groupIndex;
			}
			set
			{
				_groupIndex = value;
			}
		}
		#endregion

		#region Render core
		
		protected override object GetValue()
		{
			return this.Checked;
		}
		protected override void SetValue(object value)
		{
			this.Checked = (bool)value;
		}
		protected override Type GetControlType()
		{
			return typeof(ScalableRadioButton);
		}
		/// <summary>
		/// The base class initializes the control first, and then this button's read-only state,
		/// checked state, alignment and group are copied into the control when it is a
		/// ScalableRadioButton.
		/// </summary>
		protected override void InitControl(Control control)
		{
			base.InitControl(control);

			ScalableRadioButton sRadioButton = control as ScalableRadioButton;

			if (sRadioButton != null)
			{
				sRadioButton.ReadOnly = this.ReadOnly;
				sRadioButton.Checked = this.Checked;
				sRadioButton.CheckAlign = _checkAlign;
				sRadioButton.GroupIndex = _groupIndex;
			}
		}
		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return this.Text;
		}
		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			// The checked state is exported as the literal string "True" or "False".
			return this.Checked ? "True" : "False";
		}
		internal override TorveRexAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return TorveRexAcrofieldType.RadioButton;
		}
		internal override TorveRexAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			return base.AcrofieldInfoGetFlags(rf);
		}
		internal override int AcrofieldInfoGetGroupIndex(RenderFragment rf)
		{
			return this.GroupIndex;
		}
		#endregion

		/// <summary>
		/// The font reference is disposed once measuring is done, and the size depends on the text,
		/// font, text alignment and check alignment.
		/// </summary>
		public override void GetAutoSize(ref int width, ref int height)
		{
			using (Style.FontRef fr = this.Style.GetFont())
			{
				Size size = ScalableRadioButton.GetAutoSize(this.Text, (Font)fr, this.TextAlign, _checkAlign);
                width = size.Width;
                height = size.Height;
			}
		}
	}
}
