/*
 * Holds the settings shared by every tile element: description, margin, two alignments, fixed
 * content size, grid placement and the host the element belongs to. Subclasses supply the XML
 * element name, a blank instance of their own type, and the drawing and default-value logic.
 * Changes to margin, alignment or fixed size go through setters that call NotifyChanged, which
 * asks the host to redo layout. XML reading and writing run the base settings first and then the
 * subclass hooks. Cloning creates a new instance and then copies settings into it. Disposing
 * detaches the element from its host's element lists.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Security.Permissions;
using System.Xml;
using C1.Framework;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Provides a base class for all elements of a <see cref="Tile"/>.
	/// </summary>
	public abstract class BaseElement : IDisposable, ICloneable
	{
		private string _description = String.Empty;
		private Padding _margin = TileLayout.DefaultPadding;
		private ContentAlignment _alignment = ContentAlignment.MiddleCenter;
		private ContentAlignment _alignmentOfContents = ContentAlignment.TopLeft;
		/// <summary>
		/// The setters keep these values between 0 and 10000, where 0 means the size is computed
		/// dynamically. ApplyScale writes these fields directly, so it bypasses that range check.
		/// </summary>
		private int _fixedWidth;
		private int _fixedHeight;
		/// <summary>
		/// The grid placement fields are set only through the internal properties. CopySettingsFrom
		/// does not copy them and the XML methods do not read or write them.
		/// </summary>
		private int _columnSpan;
		private int _rowSpan;
		private int _column;
		private int _row;

		/// <summary>
		/// While this is null the element is detached, and NotifyChanged does nothing.
		/// </summary>
		private ISlideHost _owner;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseElement"/> class.
		/// </summary>
		protected BaseElement()
		{
		}

		#endregion

		#region Abstract (overridables)

		/// <summary>
		/// WriteXml uses this name as the start tag. Clone relies on CreateInstance to return a
		/// fresh object of the concrete type.
		/// </summary>
		internal abstract string GetXmlElementName();
		protected abstract BaseElement CreateInstance();
		internal abstract void DrawElement(Graphics g, Tile tile, Rectangle bounds, Padding padding);
		internal abstract void DefaultValues(Graphics g, Tile tile);

		#endregion

		#region Overridables

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="BaseElement"/> and optionally releases 
		/// the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; 
		/// false to release only the unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Detaching happens only on the disposing path. A second Dispose finds _owner null and
			// returns at once.
			if (disposing && _owner != null)
			{
				bool found = false;
				// The host's main element list is tried first. The Count check skips the removal
				// call when that list is empty.
				ElementCollection elements = _owner.GetElementsInternal();
				if (elements.Count > 0)
				{
					found = elements.Remove(this);
				}
				// When the host is a Template and the element was not in its main list, the
				// element is looked for in TopmostElements instead.
				if (!found && _owner is Template)
				{
					elements = ((Template)_owner).TopmostElements;
					if (elements.Count > 0)
					{
						elements.Remove(this);
					}
				}

				// Clearing the owner stops later property changes from raising OnLayoutChanged on
				// the former host.
				_owner = null;
			}
		}


		internal void ReadXml(XmlNode parent)
		{
			ReadSettings(parent);
			ReadCustomXml(parent);
		}

		internal virtual void ReadCustomXml(XmlNode parent)
		{
		}

		internal void WriteXml(XmlWriter writer)
		{
			// WriteSettings writes attributes, so it must run before WriteCustomXml adds any
			// content. XmlWriter accepts attributes only directly after the start tag.
			writer.WriteStartElement(GetXmlElementName());
			WriteSettings(writer);
			WriteCustomXml(writer);
			writer.WriteEndElement();
		}

		internal virtual void WriteCustomXml(XmlWriter writer)
		{
		}

		/// <summary>
		/// Copies the settings of the specified element to this element.
		/// </summary>
		/// <param name="element">The element with settings to copy.</param>
		protected virtual void CopySettingsFrom(BaseElement element)
		{
			// Fields are assigned directly, so no change notification is raised. Grid placement
			// and the host are not copied, so a clone starts detached and unplaced.
			_description = element._description;
			_margin = element._margin;
			_alignment = element._alignment;
			_alignmentOfContents = element._alignmentOfContents;
			_fixedWidth = element._fixedWidth;
			_fixedHeight = element._fixedHeight;
		}

		#endregion

		#region ICloneable interface implementation

		/// <summary>
		/// Clones the tile element.
		/// </summary>
		/// <returns>A new element containing the copied state.</returns>
		public object Clone()
		{
			// Subclasses extend what gets copied by overriding CopySettingsFrom, not by overriding
			// Clone.
			BaseElement element = CreateInstance();
			element.CopySettingsFrom(this);
			return element;
		}

		#endregion

		#region IDisposable interface implementation

		/// <summary>
		/// Releases all resources used by this <see cref="BaseElement"/>.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Specifies the description for this element.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("BaseElement.Description", "Specifies the description for this element.")]
		[DefaultValue("")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				// A null value is stored as an empty string, so the getter never returns null.
				_description = value ?? String.Empty;
			}
		}

		/// <summary>
		/// The outer spacing of the element.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("BaseElement.Margin", "The outer spacing of the element.")]
		[Localizable(true)]
		public Padding Margin
		{
			get
			{
				return _margin;
			}
			set
			{
				// Notification fires only when the value actually differs, which avoids needless
				// layout passes. The Alignment, AlignmentOfContents and fixed-size setters follow
				// the same pattern.
				if (_margin != value)
				{
					_margin = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the alignment of element within its parent bounds.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("BaseElement.Alignment", "Specifies the alignment of element within its parent bounds.")]
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				if (_alignment != value)
				{
					_alignment = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the alignment of contents within the element.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("BaseElement.AlignmentOfContents", "Specifies the alignment of contents within the element.")]
		[DefaultValue(ContentAlignment.TopLeft)]
		public ContentAlignment AlignmentOfContents
		{
			get
			{
				return _alignmentOfContents;
			}
			set
			{
				if (_alignmentOfContents != value)
				{
					_alignmentOfContents = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the fixed width of the contents, if appropriate. 
		/// Set to 0 to calculate width dynamically.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("BaseElement.FixedWidth", "Specifies the fixed width of the contents, if appropriate. Set to 0 to calculate width dynamically.")]
		[DefaultValue(0)]
		public int FixedWidth
		{
			get
			{
				return _fixedWidth;
			}
			set
			{
				// For example, -1 or 10001 makes TileHelpers throw, and the stored value is left
				// unchanged.
				if (value < 0)
				{
					TileHelpers.ThrowMustBeGreaterOrEqual("FixedWidth", value, 0);
				}
				if (value > 10000)
				{
					TileHelpers.ThrowMustBeLessOrEqual("FixedWidth", value, 10000);
				}

				if (_fixedWidth != value)
				{
					_fixedWidth = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the fixed height of the contents, if appropriate. 
		/// Set to 0 to calculate height dynamically.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("BaseElement.FixedHeight", "Specifies the fixed height of the contents, if appropriate. Set to 0 to calculate height dynamically.")]
		[DefaultValue(0)]
		public int FixedHeight
		{
			get
			{
				return _fixedHeight;
			}
			set
			{
				if (value < 0)
				{
					TileHelpers.ThrowMustBeGreaterOrEqual("FixedHeight", value, 0);
				}
				if (value > 10000)
				{
					TileHelpers.ThrowMustBeLessOrEqual("FixedHeight", value, 10000);
				}

				if (_fixedHeight != value)
				{
					_fixedHeight = value;
					NotifyChanged();
				}
			}
		}

		internal int Column
		{
			get { return _column; }
			set { _column = value; }
		}

		internal int Row
		{
			get { return _row; }
			set { _row = value; }
		}

		internal int ColumnSpan
		{
			get { return _columnSpan; }
			set { _columnSpan = value; }
		}

		internal int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}

		internal ISlideHost Host
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		#endregion

		#region Internals

		/// <summary>
		/// This sets the value without calling NotifyChanged, so the host is not asked to redo
		/// layout.
		/// </summary>
		internal void SetAlignmentInternal(ContentAlignment alignment)
		{
			_alignment = alignment;
		}

		/// <summary>
		/// Each margin side is scaled on its own and a new Padding is then built from the four
		/// results. The fixed sizes are scaled through their fields, which skips both the setter
		/// range check and change notification.
		/// </summary>
		internal virtual void ApplyScale(float scale)
		{
			int left = _margin.Left;
			int right = _margin.Right;
			int top = _margin.Top;
			int bottom = _margin.Bottom;
			TileHelpers.ScaleInPlace(scale, ref left);
			TileHelpers.ScaleInPlace(scale, ref right);
			TileHelpers.ScaleInPlace(scale, ref top);
			TileHelpers.ScaleInPlace(scale, ref bottom);
			_margin = new Padding(left, top, right, bottom);

			TileHelpers.ScaleInPlace(scale, ref _fixedWidth);
			TileHelpers.ScaleInPlace(scale, ref _fixedHeight);
		}

		internal void NotifyChanged()
		{
			if (_owner != null)
			{
				_owner.OnLayoutChanged();
			}
		}

		internal virtual void ReadSettings(XmlNode parent)
		{
			// Every base setting is assigned here. When an attribute is missing, its default is
			// restored, so reading over an existing element overwrites all of its earlier values.
			this.Description = XmlUtil.Read(parent, "description", String.Empty);

			TypeConverter tc;

			string val = XmlUtil.Read(parent, "margin", String.Empty);
			if (val.Length > 0)
			{
				// The Padding converter with the invariant culture matches the format that
				// WriteSettings produces.
				tc = TypeDescriptor.GetConverter(typeof(Padding));
				this.Margin = (Padding)tc.ConvertFromString(null, CultureInfo.InvariantCulture, val);
			}
			else
			{
				this.ResetMargin();
			}

			val = XmlUtil.Read(parent, "alignment", String.Empty);
			if (val.Length > 0)
			{
				// Enum.Parse throws when the text is not a ContentAlignment member name.
				this.Alignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), val);
			}
			else
			{
				this.Alignment = ContentAlignment.MiddleCenter;
			}

			val = XmlUtil.Read(parent, "alignmentOfContents", String.Empty);
			if (val.Length > 0)
			{
				this.AlignmentOfContents = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), val);
			}
			else
			{
				this.AlignmentOfContents = ContentAlignment.TopLeft;
			}

			// These values go through the setters, so a value outside 0 to 10000 in the XML
			// throws.
			this.FixedWidth = XmlUtil.Read(parent, "fixedWidth", 0);
			this.FixedHeight = XmlUtil.Read(parent, "fixedHeight", 0);
		}

		internal virtual void WriteSettings(XmlWriter writer)
		{
			XmlUtil.Write(writer, "description", this.Description, String.Empty);

			// Margin, Alignment and AlignmentOfContents are written only when they differ from the
			// defaults that ReadSettings falls back to. An omitted attribute therefore reads back
			// as the same value.
			if (ShouldSerializeMargin())
			{
				string val = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, CultureInfo.InvariantCulture, this.Margin);
				writer.WriteAttributeString("margin", val);
			}

			if (this.Alignment != ContentAlignment.MiddleCenter)
			{
				writer.WriteAttributeString("alignment", this.Alignment.ToString());
			}
			if (this.AlignmentOfContents != ContentAlignment.TopLeft)
			{
				writer.WriteAttributeString("alignmentOfContents", this.AlignmentOfContents.ToString());
			}
			XmlUtil.Write(writer, "fixedWidth", this.FixedWidth, 0);
			XmlUtil.Write(writer, "fixedHeight", this.FixedHeight, 0);
		}

		#endregion

		#region Shadowed properties

		protected bool ShouldSerializeMargin()
		{
			// TileLayout.DefaultPadding is the same value used by the field initializer and by
			// ResetMargin.
			return (Margin != TileLayout.DefaultPadding);
		}

		public void ResetMargin()
		{
			// This goes through the setter, so the host is notified only if the margin actually
			// changes.
			Margin = TileLayout.DefaultPadding;
		}

		#endregion
	}
}
