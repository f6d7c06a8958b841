using System;
using System.ComponentModel;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Defines common properties for building blocks of tile.
	/// This is the abstract base class suitable for inheritance to create custom tile elements.
	/// </summary>
	/// <remarks>
	/// <para>The <b>BaseElement</b> is the most basic class for those elements that 
	/// can be used in a tile hierarchy. All the tile elements derive from 
	/// the <b>BaseElement</b>.</para>
	/// <para>A subclass of <see cref="BaseElement"/> can define any number of properties to represent the tile building block. 
	/// These properties define the geometry of an element and how it aligns with other elements around it.</para>
	/// <para>Using the <see cref="BaseElement"/> the whole tile hierarchy can be built.</para>
	/// </remarks>
	public abstract class BaseElement : IDisposable, ICloneable
	{
		#region Fields

		private string _description = string.Empty;
		private ElementOwner _pva;
		private System.Drawing.ContentAlignment _alignment = System.Drawing.ContentAlignment.MiddleCenter;
		private System.Drawing.ContentAlignment _alignmentOfContents = System.Drawing.ContentAlignment.TopLeft;
		private System.Windows.Forms.Padding _margin = Defaults.DefaultPaddingValue;
		private int _fixedWidth;
		private int _fixedHeight;
		private int _x, _y, _width, _height; // layout result

		#endregion

		#region Abstract methods

		internal abstract string GetXmlNodeName();
		protected abstract BaseElement CreateInstance();
		
		internal abstract void Layout(System.Drawing.Graphics g, Tile tile, System.Drawing.Rectangle rect, System.Windows.Forms.Padding pp);
		internal abstract void Render(System.Drawing.Graphics g, Tile tile);

		#endregion

		#region Public methods

		#region IDispose implementation

		/// <summary>
		/// Releases all resources used by this element.
		/// </summary>
		/// <param name="disposing">True to release all managed and unmanaged resources; false to release unmanaged ones only.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose detaches the element; the finalizer path (disposing false)
			// leaves the owner link alone.
			if (disposing && _pva != null)
			{
				// Tracks whether the owner's own element list held this element, so the template
				// fallback runs only when that removal failed.
				bool b = false;

				ElementCollection coll = _pva.GetElements();
				// Skips Remove on an empty collection; an element with an owner is expected to be
				// in one of the two lists below.
				if (coll.Count > 0)
				{
					b = coll.Remove(this);
				}

				// not removed, and owner is template, search in topmost elements
				if (!b && _pva is Template)
				{
					coll = ((Template)_pva).TopmostElements;
					if (coll.Count > 0)
					{
						coll.Remove(this);
					}
				}
			
				// Cleared last so RequestLayout on this disposed element no longer reaches the
				// former owner.
				_pva = null;
			}
		}

		/// <summary>
		/// Releases all resources used by this element.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion

		#region XmlSerialization

		internal void ReadXml(System.Xml.XmlNode node)
		{
			// Attributes are read before child elements, matching the order WriteXml writes them.
			LoadAttributes(node);
			LoadElements(node);
		}

		internal virtual void LoadAttributes(System.Xml.XmlNode node)
		{
            // A missing attribute yields the empty string, which is also the value the setter
            // stores for null.
            this.Description = XmlHelper.GetXmlNodeAttributeValue(node, "description", string.Empty);
			
			// margin
			string text = XmlHelper.GetXmlNodeAttributeValue(node, "margin", string.Empty);
            // An absent margin attribute resets to the default rather than keeping the current
            // value, so a loaded element never inherits state from before the load.
            if (text.Length > 0)
            {
                System.ComponentModel.TypeConverter conv = TypeDescriptor.GetConverter(typeof(System.Windows.Forms.Padding));
                // InvariantCulture matches SaveAttributes, so a file saved on one machine parses
                // the same under any regional list separator.
                this.Margin = (System.Windows.Forms.Padding)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
            }
            else
            {
                this.ResetMargin();
            }

			// alignment
            text = XmlHelper.GetXmlNodeAttributeValue(node, "alignment", string.Empty);
			if (text.Length > 0)
			{
                // Enum.Parse is case-sensitive here and throws on a name that is not a
                // ContentAlignment member.
                this.Alignment = (System.Drawing.ContentAlignment)Enum.Parse(typeof(System.Drawing.ContentAlignment), text);
			}
            else
            {
                // The fallback equals the field initializer and the DefaultValue, which is why
                // SaveAttributes can omit this value.
                this.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            }

			// alignment of contents
            text = XmlHelper.GetXmlNodeAttributeValue(node, "alignmentOfContents", string.Empty);
			if (text.Length > 0)
			{
                this.AlignmentOfContents = (System.Drawing.ContentAlignment)Enum.Parse(typeof(System.Drawing.ContentAlignment), text);
			}
            else
            {
                this.AlignmentOfContents = System.Drawing.ContentAlignment.TopLeft;
            }

            // Goes through the property setter, so a stored value outside 0..10000 throws during
            // load.
            this.FixedWidth = XmlHelper.GetXmlNodeAttributeValue(node, "fixedWidth", 0);
            this.FixedHeight = XmlHelper.GetXmlNodeAttributeValue(node, "fixedHeight", 0);
		}

		internal virtual void LoadElements(System.Xml.XmlNode node)
		{
		}

		internal void WriteXml(System.Xml.XmlWriter writer)
		{
			// Subclasses choose the element name; this method fixes the order start, attributes,
			// children, end.
			writer.WriteStartElement(GetXmlNodeName());
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		internal virtual void SaveAttributes(System.Xml.XmlWriter writer)
		{
            XmlHelper.WriteXmlAttribute(writer, "description", this.Description, string.Empty);
			// Only non-default values are written; LoadAttributes restores the default for any
			// attribute that is absent, so the round trip is lossless.
			if (ShouldSerializeMargin())
			{
                System.ComponentModel.TypeConverter conv = TypeDescriptor.GetConverter(typeof(System.Windows.Forms.Padding));
				string text = conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Margin);
				writer.WriteAttributeString("margin", text);
			}

			if (this.Alignment != System.Drawing.ContentAlignment.MiddleCenter)
			{
				writer.WriteAttributeString("alignment", this.Alignment.ToString());
			}

			if (this.AlignmentOfContents != System.Drawing.ContentAlignment.TopLeft)
			{
				writer.WriteAttributeString("alignmentOfContents", this.AlignmentOfContents.ToString());
			}

            XmlHelper.WriteXmlAttribute(writer, "fixedWidth", this.FixedWidth, 0);
            XmlHelper.WriteXmlAttribute(writer, "fixedHeight", this.FixedHeight, 0);
		}

		internal virtual void SaveElements(System.Xml.XmlWriter writer)
		{
		}

		#endregion

		/// <summary>
		/// Copies settings only; owner and layout results (X, Y, Width, Height) are left at their
		/// defaults in the clone.
		/// </summary>
		protected virtual void CopySettingsFrom(BaseElement element)
		{
			// Writes fields directly so copying into a fresh clone triggers no RequestLayout.
			_description = element._description;
			_alignment = element._alignment;
			_alignmentOfContents = element._alignmentOfContents;
			_fixedHeight = element._fixedHeight;
			_fixedWidth = element._fixedWidth;
			_margin = element._margin;
		}


		#region ICloneable Members
	
		public object Clone()
		{
			// The clone is created by the subclass and has no owner until it is added somewhere.
			BaseElement eclone = CreateInstance();
			eclone.CopySettingsFrom(this);
			return eclone;
		}

		#endregion

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the description for this element.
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
                _description = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the margin for this element
		/// </summary>
		/// <remarks>
		/// Margin of a <see cref="BaseElement"/> is the space around an element.
		/// </remarks>
		[C1Category("Layout")]
		[System.ComponentModel.Localizable(true)]
		[C1Description("BaseElement.Margin", "The outer spacing of the element.")]
		public System.Windows.Forms.Padding Margin
		{
			get
			{
				return _margin;
			}
			set
			{
				// The equality check avoids a layout pass when the same margin is assigned again.
				if (_margin != value)
				{
					_margin = value;
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Determines whether the <b>Margin</b> property should be serialized.
		/// </summary>
		/// <returns>Returns <b>true</b> if the property value is not default, otherwise <b>false</b>.</returns>
		protected bool ShouldSerializeMargin()
		{
            return this.Margin != Defaults.DefaultPaddingValue;
		}

		/// <summary>
		/// Resets the <b>Margin</b> property to it's default value.
		/// </summary>
		public void ResetMargin()
		{
            this.Margin = Defaults.DefaultPaddingValue;
		}

		/// <summary>
		/// Gets or sets the alignment within the available area for this element.
		/// </summary>
		/// <remarks>
		/// This property allows to adjust relative position of an element within its parent bounds.
		/// </remarks>
		[C1Category("Layout")]
		[C1Description("BaseElement.Alignment", "Specifies the alignment of element within its parent bounds.")]
		[DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)]
		public System.Drawing.ContentAlignment Alignment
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
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Sets alignment without requesting a layout, for callers already inside a layout pass.
		/// </summary>
		internal void SetAlignmentValue(System.Drawing.ContentAlignment alignment)
		{
			_alignment = alignment;
		}

		/// <summary>
		/// Gets or sets preferred position of element content within element's bounding rectangle.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("BaseElement.AlignmentOfContents", "Specifies the alignment of contents within the element.")]
		[DefaultValue(System.Drawing.ContentAlignment.TopLeft)]
		public System.Drawing.ContentAlignment AlignmentOfContents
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
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the fixed width of an element's contents.
		/// </summary>
		/// <remarks>
		/// <para>Set this value to <b>0</b> to calculate width dynamically.</para>
		/// </remarks>
		[C1Description("BaseElement.FixedWidth", "Specifies the fixed width of the contents, if appropriate. Set to 0 to calculate width dynamically.")]
		[C1Category("Layout")]
		[DefaultValue(0)]
		public int FixedWidth
		{
			get
			{
				return _fixedWidth;
			}
			set
			{
				// Zero means the size is computed dynamically; negative values are rejected and
				// 10000 is the upper bound.
				if (value < 0)
				{
					TileHelpers.ThrowArgumentBelowMinimumException("FixedWidth", value, 0);
				}

				if (value > 10000)
				{
					TileHelpers.ThrowArgumentOutOfRangeException("FixedWidth", value, 10000);
				}

				if (_fixedWidth != value)
				{
					_fixedWidth = value;
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the fixed height of an element's contents.
		/// </summary>
		/// <remarks>
		/// <para>Set this value to <b>0</b> to calculate height dynamically.</para>
		/// </remarks>
		[DefaultValue(0)]
		[C1Description("BaseElement.FixedHeight", "Specifies the fixed height of the contents, if appropriate. Set to 0 to calculate height dynamically.")]
		[C1Category("Layout")]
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
					TileHelpers.ThrowArgumentBelowMinimumException("FixedHeight", value, 0);
				}

				if (value > 10000)
				{
					TileHelpers.ThrowArgumentOutOfRangeException("FixedHeight", value, 10000);
				}

				if (_fixedHeight != value)
				{
					_fixedHeight = value;
					RequestLayout();
				}
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Assigning the owner does not add the element to the owner's collection; Dispose relies
		/// on both being kept in step.
		/// </summary>
		internal ElementOwner Owner
		{
			get
			{
				return _pva;
			}
			set
			{
				_pva = value;
			}
		}

		/// <summary>
		/// Multiplies margins and fixed sizes by k, for example k = 1.5 turns a fixed width of 40
		/// into 60; the rounding is up to TileHelpers.Scale. Fields are written directly so no
		/// layout is requested for each value.
		/// </summary>
		internal virtual void Scale(float k)
		{
			int l = _margin.Left;
			int r = _margin.Right;
			int t = _margin.Top;
			int b = _margin.Bottom;
			TileHelpers.Scale(k, ref l);
			TileHelpers.Scale(k, ref r);
			TileHelpers.Scale(k, ref t);
			TileHelpers.Scale(k, ref b);

			// Padding is immutable here, so the scaled sides are gathered first and a new value is
			// built in left, top, right, bottom order.
			_margin = new System.Windows.Forms.Padding(l, t, r, b);

            TileHelpers.Scale(k, ref _fixedWidth);
            TileHelpers.Scale(k, ref _fixedHeight);
		}

		internal void RequestLayout()
		{
			// An element without an owner has nothing to lay out, so property changes before it is
			// attached are silent.
			if (_pva != null)
			{
				_pva.DoLayout();
			}
		}

		#endregion

		#region Internal layout properties

		/// <summary>
		/// Width, Height, X and Y hold the latest layout result and are not serialized or cloned.
		/// </summary>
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
