using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{

	/// <summary>
	/// Base element of Tile and Template elements. Provides basic positioning and rendering properties.
	/// </summary>
	public abstract class BaseElement : System.IDisposable, System.ICloneable
	{
		private string _description = string.Empty;
		private Padding _margin = DefaultValues.DefaultPadding;
		private ContentAlignment _loalignment = ContentAlignment.MiddleCenter;
		private ContentAlignment _alignmentOfContents = ContentAlignment.TopLeft;
		private int _x;
		private int _y;
		private int _width;
		private int _height;

		/// <summary>
		/// Specifies the description for this element.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Appearance")]
		[C1Description("BaseElement.Description", "Specifies the description for this element.")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				// A null description is stored as an empty string, so the getter never returns
				// null and saving skips the attribute as a default.
				_description = value == null ? string.Empty : value;
			}
		}

		/// <summary>
		/// The outer spacing of the element.
		/// </summary>
		[Localizable(true)]
		[C1Category("Layout")]
		[C1Description("BaseElement.Margin", "The outer spacing of the element.")]
		public Padding Margin
		{
			get
			{
				return _margin;
			}
			set
			{
				// Assigning an equal value does not invalidate the owner, so repeated loads of
				// unchanged values cause no repaint.
				if (_margin != value)
				{
					_margin = value;
					InvalidateOwner();
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Margin"/>
		/// property should be persisted.
		/// </summary>
		protected bool ShouldSerializeMargin()
		{
			return this.Margin != DefaultValues.DefaultPadding;
		}
		/// <summary>
		/// Resets the <see cref="Margin"/> property to its default value.
		/// </summary>
		public void ResetMargin()
		{
			this.Margin = DefaultValues.DefaultPadding;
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
				return _loalignment;
			}
			set
			{
				if (_loalignment != value)
				{
					_loalignment = value;
					InvalidateOwner();
				}
			}
		}
		/// <summary>
		/// Sets the alignment without invalidating the owner, for callers that will redraw anyway.
		/// </summary>
		internal void SetAlignmentDirect(ContentAlignment alignment)
		{
			_loalignment = alignment;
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
					InvalidateOwner();
				}
			}
		}

		private int _fixedWidth;
		/// <summary>
		/// Specifies the fixed width of the contents, if appropriate. Set to 0 to calculate width dynamically.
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
				// Accepted range is 0 to 10000; 0 means the width is calculated dynamically.
				if (value < 0)
					ColorTextConverter.ThrowArgumentException("FixedWidth", value, 0);
				if (value > 10000)
					ColorTextConverter.ThrowArgumentOutOfRangeException("FixedWidth", value, 10000);

				if (_fixedWidth != value)
				{
					_fixedWidth = value;
					InvalidateOwner();
				}
			}
		}

		private int _fixedHeight;
		/// <summary>
		/// Specifies the fixed height of the contents, if appropriate. Set to 0 to calculate height dynamically.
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
				// Accepted range is 0 to 10000; 0 means the height is calculated dynamically.
				if (value < 0)
					ColorTextConverter.ThrowArgumentException("FixedHeight", value, 0);
				if (value > 10000)
					ColorTextConverter.ThrowArgumentOutOfRangeException("FixedHeight", value, 10000);

				if (_fixedHeight != value)
				{
					_fixedHeight = value;
					InvalidateOwner();
				}
			}
		}


		private ISlideHost _owner;

		internal ISlideHost Owner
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

		/// <summary>
		/// Frees resources associated with the element.
		/// </summary>
		/// <param name="disposing">true if the method has been called directly
		/// or indirectly from user code. false if the method has been called
		/// by the runtime from inside the finalizer and you should not
		/// reference other objects.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches the element from its owner: it is looked up first in the layout
				// elements and, for a template owner, then in its topmost elements.
				if (_owner != null)
				{
					bool found = false;
					ElementCollection ec = _owner.GetLayoutElements();
					if (ec.Count > 0)
					{
						found = ec.Remove(this);
					}

					// Topmost elements of a template are searched only when the layout elements
					// did not hold this element.
					if (!found && _owner is Template)
					{
						ec = ((Template)_owner).TopmostElements;
						if (ec.Count > 0)
							ec.Remove(this);
					}
					// The owner is cleared so a later InvalidateOwner call does nothing.
					_owner = null;
				}
			}
		}

		/// <summary>
		/// Frees resources associated with the element.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Layouts the object inside the specified rectangle.
		/// </summary>
		/// <param name="g">The graphics object used for measurements.</param>
		/// <param name="tile">The contenting tile.</param>
		/// <param name="rect">The bounding rectangle.</param>
		/// <param name="pp">The padding to remove when calculating the inner rectangle.</param>
		internal abstract void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp);

		internal abstract void Render(Graphics g, Tile tile);

		#region Persistence

		internal void LoadFromXml(System.Xml.XmlNode node)
		{
			// Attributes are loaded before child elements so subclasses see their own settings
			// when reading children.
			this.LoadAttributes(node);
			this.LoadElements(node);
		}
		internal virtual void LoadAttributes(System.Xml.XmlNode node)
		{
			this.Description = XmlAttributeHelper.GetAttr(node, "description", string.Empty);
			string val = XmlAttributeHelper.GetAttr(node, "margin", string.Empty);
			// A missing margin attribute resets to the default instead of keeping the current
			// value, so loading fully replaces the prior state.
			if (val.Length > 0)
			{
				TypeConverter conv = TypeDescriptor.GetConverter(typeof(Padding));
				// The invariant culture matches SaveAttributes, so files read back the same on any
				// locale.
				this.Margin = (Padding)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, val);
			}
			else
			{
				this.ResetMargin();
			}
			val = XmlAttributeHelper.GetAttr(node, "alignment", string.Empty);
			if (val.Length > 0)
			{
				// Enum.Parse is case-sensitive here and throws on a name that is not a
				// ContentAlignment member.
				this.Alignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), val);
			}
			else
			{
				this.Alignment = ContentAlignment.MiddleCenter;
			}
			val = XmlAttributeHelper.GetAttr(node, "alignmentOfContents", string.Empty);
			if (val.Length > 0)
			{
				this.AlignmentOfContents = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), val);
			}
			else
			{
				this.AlignmentOfContents = ContentAlignment.TopLeft;
			}
			// A value outside 0 to 10000 in the file throws through the FixedWidth setter.
			this.FixedWidth = XmlAttributeHelper.GetAttr(node, "fixedWidth", 0);
			this.FixedHeight = XmlAttributeHelper.GetAttr(node, "fixedHeight", 0);
		}
		internal virtual void LoadElements(System.Xml.XmlNode node)
		{
		}
		internal void SaveToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement(this.GetXmlNodeName());
			this.SaveAttributes(writer);
			this.SaveElements(writer);
			writer.WriteEndElement();
		}
		internal abstract string GetXmlNodeName();
		internal virtual void SaveAttributes(System.Xml.XmlWriter writer)
		{
			XmlAttributeHelper.SetAttr(writer, "description", this.Description, string.Empty);
			// Only non-default values are written; LoadAttributes restores the same defaults for
			// absent attributes, so the round trip is lossless.
			if (this.ShouldSerializeMargin())
			{
				string val = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Margin);
				writer.WriteAttributeString("margin", val);
			}
			if (_loalignment != ContentAlignment.MiddleCenter)
			{
				writer.WriteAttributeString("alignment", _loalignment.ToString());
			}
			if (_alignmentOfContents != ContentAlignment.TopLeft)
			{
				writer.WriteAttributeString("alignmentOfContents", _alignmentOfContents.ToString());
			}
			XmlAttributeHelper.SetAttr(writer, "fixedWidth", this._fixedWidth, 0);
			XmlAttributeHelper.SetAttr(writer, "fixedHeight", this._fixedHeight, 0);
		}
		internal virtual void SaveElements(System.Xml.XmlWriter writer)
		{
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Fields are copied directly, bypassing setters, so no owner invalidation or range checks
		/// run on the clone.
		/// </summary>
		protected virtual void CopySettingsFrom(BaseElement element)
		{
			this._description = element._description;
			this._loalignment = element._loalignment;
			this._alignmentOfContents = element._alignmentOfContents;
			this._fixedWidth = element._fixedWidth;
			this._fixedHeight = element._fixedHeight;
			this._margin = element._margin;
		}
		protected abstract BaseElement CreateInstance();
		public object Clone()
		{
			// The clone gets no owner; it must be attached before it can invalidate anything.
			BaseElement element = this.CreateInstance();
			element.CopySettingsFrom(this);
			return element;
		}
		#endregion

		/// <summary>
		/// Scales margins and fixed sizes by k, for example k = 1.5 turns a margin of 4 into 6 and
		/// a fixed width of 100 into 150.
		/// </summary>
		internal virtual void Scale(float k)
		{
			int l = _margin.Left, r = _margin.Right, t = _margin.Top, b = _margin.Bottom;
			ColorTextConverter.Scale(k, ref l);
			ColorTextConverter.Scale(k, ref r);
			ColorTextConverter.Scale(k, ref t);
			ColorTextConverter.Scale(k, ref b);
			// Padding takes left, top, right, bottom in that order, which differs from the order
			// the values were read above.
			_margin = new Padding(l, t, r, b);
			ColorTextConverter.Scale(k, ref this._fixedWidth);
			ColorTextConverter.Scale(k, ref this._fixedHeight);
		}

		/// <summary>
		/// Safe to call on a detached element; with no owner nothing happens.
		/// </summary>
		internal void InvalidateOwner()
		{
			if (_owner != null)
				_owner.Invalidate();
		}

		#region Internal
		internal int Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		internal int Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

        internal int X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        internal int Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }
		#endregion
	}
}
