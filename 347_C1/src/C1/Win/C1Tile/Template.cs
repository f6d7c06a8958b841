/*
 * Defines a tile template: a designer component that holds layout and color settings, two element
 * collections and a slide collection, and paints the tiles that use it. The owning tile control is
 * attached through SetOwner. After that, the Enabled, EnabledSelector, BackColor,
 * BackColorSelector and Padding setters call RefreshTiles, which walks visible groups and tiles
 * bound to this template, drops their cached bitmaps and requests a single layout pass. PaintTile,
 * PaintSlide, PaintTopmostBitmap and PaintTransition each lay out and draw one element collection
 * through RenderElements. PaintTile and PaintSlide also raise Paint afterwards. WriteXml omits
 * selector, color and padding attributes and empty collections that hold defaults, and ReadXml
 * restores defaults for anything absent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents a tile template.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class Template : Component, ICloneable, ElementOwner
	{
		#region PUBLIC

		/// <summary>
		/// Initializes a new instance of the <see cref="Template" />.
		/// </summary>
		public Template()
		{
			// The three collections are created with this template as their owner and are never
			// reassigned afterwards; other members only clear, fill or enumerate them.
			_elements = new ElementCollection(this);
			_topmostElements = new ElementCollection(this);
			_slides = new SlideCollection(this);
		}

		/// <summary>
		/// Passing true marks the default template: Name then reads as empty, Description as the
		/// localized default label, and Dispose skips unbinding tiles and leaving the control's
		/// template list.
		/// </summary>
		internal Template(bool isDefault) : this()
		{
			_isDefault = isDefault;
		}

		/// <summary>
		/// Releases the unmanaged and optionally the managed resources used 
		/// by the <see cref="T:System.ComponentModel.Component"/>.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A non-default template with an owner unbinds itself first. Every tile in every
				// group, hidden ones included, that references it gets Template set to null; under
				// the matching rule in RefreshTiles, such tiles then belong to the default
				// template.
				if (_tileControl != null && !_isDefault)
				{
					GroupCollection groups = _tileControl.Groups;
					for (int gi = 0; gi < groups.Count; ++gi)
					{
						TileCollection tiles = groups[gi].Tiles;
						for (int ti = 0; ti < tiles.Count; ++ti)
						{
							if (tiles[ti].Template == this)
							{
								tiles[ti].Template = null;
							}
						}
					}

					// The template is removed from the control's list only when that list is
					// non-empty; the owner reference is cleared afterwards.
					TemplateCollection templates = _tileControl.Templates;
					if (templates.Count > 0)
						templates.Remove(this);

					_tileControl = null;
				}

				// All three collections are cleared with Clear(true) for default and non-default
				// templates alike.
				_elements.Clear(true);
				_topmostElements.Clear(true);
				_slides.Clear(true);
			}
			base.Dispose(disposing);
			// _disposed is set after base.Dispose regardless of the disposing flag, so IsDisposed
			// reports true from either path.
			_disposed = true;
		}

		#region XML

		internal void ReadXml(XmlNode template)
		{
			// Every setting is assigned, either from its attribute or back to its default, so
			// reading replaces the previous state rather than merging into it.
			if (!IsDefault)
				Description = XmlHelper.GetAttribute(template, "description", string.Empty);

			Enabled = XmlHelper.GetAttribute(template, "enabled", true);
			// Enum.Parse here is case-sensitive and throws ArgumentException for a name that is
			// not an IntValueSelector member; an absent or empty attribute maps to Unbound.
			string attrValue = XmlHelper.GetAttribute(template, "enabledSelector", string.Empty);
			if (attrValue.Length > 0)
				EnabledSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), attrValue);
			else
				EnabledSelector = IntValueSelector.Unbound;

			// An absent backColor goes through ResetBackColor, which stores Color.Empty and
			// refreshes tiles if the selector is Unbound.
			attrValue = XmlHelper.GetAttribute(template, "backColor", string.Empty);
			if (attrValue.Length > 0)
				BackColor = TileHelpers.ParseColor(attrValue);
			else
				ResetBackColor();

			attrValue = XmlHelper.GetAttribute(template, "backColorSelector", string.Empty);
			if (attrValue.Length > 0)
				BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), attrValue);
			else
				BackColorSelector = BackColorSelector.Default;

			attrValue = XmlHelper.GetAttribute(template, "padding", string.Empty);
			if (attrValue.Length > 0)
			{
				// The Padding converter with the invariant culture parses the same text WriteXml
				// produces, so saved files do not depend on the current locale.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
				Padding = (Padding)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, attrValue);
			}
			else
				ResetPadding();

			// Both sizes fall back to 1 when absent; a stored value outside 1..1000 reaches the
			// setter's range check.
			DefaultHorizontalSize = XmlHelper.GetAttribute(template, "defaultHorizontalSize", 1);
			DefaultVerticalSize = XmlHelper.GetAttribute(template, "defaultVerticalSize", 1);

			// elements
			PropertyDescriptor prop = null;
			// The designer change service is looked up only for a non-default template that
			// already has an owner; otherwise it stays null and the collections are replaced
			// without notifications.
			System.ComponentModel.Design.IComponentChangeService changeService = null;
			if (!IsDefault)
			{
				C1TileControl tileControl = TileControl;
				if (tileControl != null)
					changeService = tileControl.GetComponentChangeService();
			}
			if (changeService != null)
			{
				// Each collection is replaced between its own OnComponentChanging and
				// OnComponentChanged pair, so a designer host sees three separate property
				// changes; prop is reused and must be reassigned before each pair.
				prop = TypeDescriptor.GetProperties(this).Find("Elements", false);
				changeService.OnComponentChanging(this, prop);
			}

			// The collection is emptied before the saved elements are read, so loading never
			// appends to existing content.
			Elements.Clear(true);
			XmlHelper.ReadElementCollection(template, Elements, "elements");

			//raise component changed event
			if (changeService != null)
			{
				changeService.OnComponentChanged(this, prop, null, null);
			}

			if (changeService != null)
			{
				prop = TypeDescriptor.GetProperties(this).Find("TopmostElements", false);
				changeService.OnComponentChanging(this, prop);
			}

			TopmostElements.Clear(true);
			XmlHelper.ReadElementCollection(template, TopmostElements, "topmostElements");

			//raise component changed event
			if (changeService != null)
			{
				changeService.OnComponentChanged(this, prop, null, null);
			}

			if (changeService != null)
			{
				prop = TypeDescriptor.GetProperties(this).Find("Slides", false);
				changeService.OnComponentChanging(this, prop);
			}

			Slides.Clear(true);
			// Only direct child elements named "slide" are loaded; comments, text and other
			// element names are skipped, and a missing "slides" node leaves the collection empty.
			XmlNode slides = template.SelectSingleNode("slides");
			if (slides != null)
			{
				foreach (XmlNode slideNode in slides.ChildNodes)
				{
					if (slideNode.NodeType == XmlNodeType.Element && slideNode.Name == "slide")
					{
						Slide slide = new Slide();
						slide.LoadFromXml(slideNode);
						Slides.Add(slide);
					}
				}
			}

			if (changeService != null)
			{
				changeService.OnComponentChanged(this, prop, null, null);
			}
		}

		internal void WriteXml(XmlWriter writer, string elementName)
		{
			// The caller picks the wrapper element name. Name and description are written only for
			// a non-default template, matching ReadXml, which skips description for the default
			// one.
			writer.WriteStartElement(elementName);

			if (!IsDefault)
			{
				XmlHelper.SetAttribute(writer, "name", this.Name, string.Empty);

				XmlHelper.SetAttribute(writer, "description", this.Description, string.Empty);
			}

			// The last argument of each SetAttribute call equals the value ReadXml falls back to
			// when that attribute is absent.
			XmlHelper.SetAttribute(writer, "enabled", Enabled, true);

			if (EnabledSelector != IntValueSelector.Unbound)
				writer.WriteAttributeString("enabledSelector", EnabledSelector.ToString());

			// BackColor is written only when it is not Color.Empty, and ReadXml restores
			// Color.Empty through ResetBackColor when the attribute is missing.
			if (ShouldSerializeBackColor())
				writer.WriteAttributeString("backColor", TileHelpers.ColorToString(BackColor));

			if (BackColorSelector != BackColorSelector.Default)
				writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());

			if (ShouldSerializePadding())
			{
				string value = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Padding);
				writer.WriteAttributeString("padding", value);
			}

			XmlHelper.SetAttribute(writer, "defaultHorizontalSize", DefaultHorizontalSize, 1);
			XmlHelper.SetAttribute(writer, "defaultVerticalSize", DefaultVerticalSize, 1);

			// elements
			if (ShouldSerializeElements())
			{
				// Each wrapper is written only for a non-empty collection; ReadXml clears every
				// collection before reading, so nothing stale survives an omitted wrapper.
				writer.WriteStartElement("elements");
				foreach (BaseElement elem in Elements)
					elem.WriteXml(writer);
				writer.WriteEndElement();
			}

			// topmost elements
			if (ShouldSerializeTopmostElements())
			{
				writer.WriteStartElement("topmostElements");
				foreach (BaseElement elem in TopmostElements)
					elem.WriteXml(writer);
				writer.WriteEndElement();
			}

			// slides
			if (ShouldSerializeSlides())
			{
				writer.WriteStartElement("slides");
				foreach (Slide slide in Slides)
					slide.SaveToXml(writer);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		#endregion

		#region ICloneable

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		protected virtual Template CloneTemplate()
		{
			// The clone starts as a fresh non-default template with no owner, stored name, site or
			// Paint handlers. Property fields are copied directly without going through setters,
			// and every element and slide is cloned rather than shared with the source.
			Template clone = new Template();
			clone._description = _description;

			clone._enabled = _enabled;
			clone._enabledSelector = _enabledSelector;
			clone._backColor = _backColor;
			clone._backColorSelector = _backColorSelector;
			clone._padding = _padding;
			clone._defaultHorizontalSize = _defaultHorizontalSize;
			clone._defaultVerticalSize = _defaultVerticalSize;

			foreach (BaseElement elem in _elements)
			{
				clone._elements.Add((BaseElement)elem.Clone());
			}
			foreach (BaseElement elem in _topmostElements)
			{
				clone._topmostElements.Add((BaseElement)elem.Clone());
			}
			foreach (Slide slide in _slides)
			{
				clone._slides.Add((Slide)slide.Clone());
			}

			return clone;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			// Delegates to the virtual CloneTemplate, so a subclass override decides the returned
			// type.
			return CloneTemplate();
		}

		#endregion

		#region ElementOwner
		/// <summary>
		/// ElementOwner is implemented explicitly. The template is its own target and exposes only
		/// the main Elements collection, not TopmostElements. A layout invalidation from an element
		/// becomes a full RefreshTiles.
		/// </summary>
		Template ElementOwner.GetTarget()
		{
			return this;
		}

		ElementCollection ElementOwner.GetElements()
		{
			return _elements;
		}

		void ElementOwner.InvalidateLayout()
		{
			RefreshTiles();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the template has been disposed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsDisposed
		{
			get
			{
				return _disposed;
			}
		}

		/// <summary>
		/// Gets the name of the template.
		/// When the template is a default one, empty string is returned.
		/// </summary>
		[DefaultValue(""), Browsable(false)]
		public string Name
		{
			get
			{
				// The default template always reports an empty name. A sited component reports the
				// site's name, which takes precedence over _name; otherwise the stored value is
				// returned. StoredName exposes _name regardless of any site.
				return _isDefault ? string.Empty : (Site == null ? _name : Site.Name);
			}
			set
			{
				if (!_isDefault)
				{
					// Assignments to the default template are ignored, and null is stored as an
					// empty string.
					_name = value != null ? value : string.Empty;
				}
			}
		}

		internal string StoredName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the tile control the template belongs to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public C1TileControl TileControl
		{
			get { return _tileControl; }
		}

		/// <summary>
		/// Gets a value indicating whether the template is the default template.
		/// </summary>
		/// <value>
		/// True when the template is a default one, false otherwise.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsDefault
		{
			get { return _isDefault; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the associated tile
		/// is enabled, i.e. it can be pressed, checked, or moved by the end user.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Template.Enabled", "Indicates whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the end user.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					// Tiles are refreshed only while EnabledSelector is Unbound; with any other
					// selector the value is stored without a refresh.
					if (_enabledSelector == IntValueSelector.Unbound)
						RefreshTiles();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating which property of a <see cref="Tile"/> is checked to determine
		/// whether the tile is enabled.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Template.EnabledSelector", "Specifies which property of a Tile is checked to determine whether the tile is enabled.")]
		[DefaultValue(IntValueSelector.Unbound)]
		public IntValueSelector EnabledSelector
		{
			get { return _enabledSelector; }
			set
			{
				if (_enabledSelector != value)
				{
					_enabledSelector = value;
					// A selector change always refreshes, because it changes which source bound
					// tiles read.
					RefreshTiles();
				}
			}
		}

		/// <summary>
		/// Gets the collection of template elements.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Template.Elements", "The collection of template elements.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.C1Tile.Design.ElementCollectionEditor, C1.Win.C1TileControl.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public ElementCollection Elements
		{
			get { return _elements; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeElements()
		{
			// The three collection ShouldSerialize methods follow one rule: serialize only when
			// the collection has at least one item.
			return _elements.Count > 0;
		}

		/// <summary>
		/// Gets the collection elements that appear above all slides.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Template.TopmostElements", "The collection of elements that appear above all slides.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.C1Tile.Design.ElementCollectionEditor, C1.Win.C1TileControl.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public ElementCollection TopmostElements
		{
			get { return _topmostElements; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeTopmostElements()
		{
			return _topmostElements.Count > 0;
		}

		/// <summary>
		/// Gets the collection of template slides.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Template.Slides", "The collection of template slides.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.C1Tile.Design.SlideCollectionEditor, C1.Win.C1TileControl.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public SlideCollection Slides
		{
			get { return _slides; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeSlides()
		{
			return _slides.Count > 0;
		}

		#region Appearance

		/// <summary>
		/// Gets or sets the description of this template.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Template.Description", "Specifies the description of this template.")]
		public string Description
		{
			// The default template reports the localized default label and ignores assignments, so
			// _description is meaningful only for non-default templates.
			get { return IsDefault ? Strings.MiscStrings.DefaultTemplate : _description; }
			set
			{
				if (!_isDefault)
				{
					if (value == null)
						value = string.Empty;
					_description = value;
				}
			}
		}

		/// <summary>
		/// Used by designers.
		/// </summary>
		protected bool ShouldSerializeDescription()
		{
			// The default template's description is never serialized, even though its getter
			// returns a non-empty label.
			return !_isDefault && Description.Length > 0;
		}

		/// <summary>
		/// Used by designers.
		/// </summary>
		public void ResetDescription()
		{
			this.Description = string.Empty;
		}

		/// <summary>
		/// Gets or sets the background color for tiles drawn with this template.
		/// </summary>
		[C1Category("Appearance")]
		[Localizable(true)]
		[C1Description("Template.BackColor", "Specifies the background color for tiles drawn with this template.")]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					// GetActualBackColor reads this value only under the Unbound selector, so
					// tiles are refreshed only then; under other selectors the new color is stored
					// but painting does not change.
					if (_backColorSelector == BackColorSelector.Unbound)
						RefreshTiles();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return !BackColor.IsEmpty;
		}

		/// <summary>
		/// Resets BackColor value to default.
		/// </summary>
		public void ResetBackColor()
		{
			this.BackColor = Color.Empty;
		}

		/// <summary>
		/// Gets/sets which property of a Tile object behaves as the source of background color.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Template.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
		[DefaultValue(BackColorSelector.Default)]
		public BackColorSelector BackColorSelector
		{
			get { return _backColorSelector; }
			set
			{
				if (_backColorSelector != value)
				{
					_backColorSelector = value;
					// Any selector change refreshes, since it switches GetActualBackColor to a
					// different color source.
					RefreshTiles();
				}
			}
		}

		/// <summary>
		/// Gets/sets the interior spacing of the Template.
		/// </summary>
		[C1Category("Layout")]
		[Localizable(true)]
		[C1Description("Template.Padding", "The interior spacing of the Template.")]
		public Padding Padding
		{
			get { return _padding; }
			set
			{
				if (_padding != value)
				{
					_padding = value;
					// RenderElements derives the content rectangle from Padding, so any change
					// refreshes the bound tiles.
					RefreshTiles();
				}
			}
		}

		/// <summary>
		/// Used by designer.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializePadding()
		{
			return this.Padding != Defaults.PaddingEmpty;
		}

		/// <summary>
		/// Resets Padding value to default.
		/// </summary>
		public void ResetPadding()
		{
			this.Padding = Defaults.PaddingEmpty;
		}

		/// <summary>
		/// Gets or sets the default width of an auto-generated tile, in cells.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("Template.DefaultHorizontalSize", "Specifies the default width of an auto-generated tile, in cells.")]
		[DefaultValue(1)]
		public int DefaultHorizontalSize
		{
			get { return _defaultHorizontalSize; }
			set
			{
				// The accepted range is 1 to 1000 inclusive; for example, 0 or 1001 is handed to
				// the TileHelpers error helpers before any assignment. This setter does not
				// refresh tiles.
				if (value < 1)
				{
					TileHelpers.ThrowIntValueLessThanMinimum("DefaultHorizontalSize", value, 1);
				}
				if (value > 1000)
				{
					TileHelpers.ThrowIntValueGreaterThan("DefaultHorizontalSize", value, 1000);
				}
				_defaultHorizontalSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the default height of an auto-generated tile, in cells.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("Template.DefaultVerticalSize", "Specifies the default height of an auto-generated tile, in cells.")]
		[DefaultValue(1)]
		public int DefaultVerticalSize
		{
			get { return _defaultVerticalSize; }
			set
			{
				if (value < 1)
				{
					TileHelpers.ThrowIntValueLessThanMinimum("DefaultVerticalSize", value, 1);
				}
				if (value > 1000)
				{
					TileHelpers.ThrowIntValueGreaterThan("DefaultVerticalSize", value, 1000);
				}
				_defaultVerticalSize = value;
			}
		}

		/// <summary>
		/// Occurs when the template is used for drawing a tile.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Template.Paint", "Occurs when the template is used for drawing a tile.")]
		public event EventHandler<TemplatePaintEventArgs> Paint;

		/// <summary>
		/// Raises the <see cref="E:C1.Win.C1Tile.Template.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:C1.Win.C1Tile.TemplatePaintEventArgs"/> that contains the event data.</param>
		protected virtual void OnPaint(TemplatePaintEventArgs e)
		{
			// Raised by PaintTile and PaintSlide after the elements are rendered, so handlers draw
			// on top of them.
			if (Paint != null)
				Paint(this, e);
		}
		#endregion

		#endregion

		#endregion

		#region INTERNAL

		/// <summary>
		/// A null owner turns RefreshTiles and StartSlideshows into no-ops.
		/// </summary>
		internal void SetOwner(C1TileControl tileControl)
		{
			_tileControl = tileControl;
		}

		/// <summary>
		/// Each padding side, every element, every topmost element and every slide's elements are
		/// scaled by the same factor. _padding is assigned directly, so no refresh runs.
		/// </summary>
		internal void Scale(float factor)
		{
			// padding
			int left = _padding.Left;
			int right = _padding.Right;
			int top = _padding.Top;
			int bottom = _padding.Bottom;
			
			TileHelpers.ScaleInt(factor, ref left);
			TileHelpers.ScaleInt(factor, ref right);
			TileHelpers.ScaleInt(factor, ref top);
			TileHelpers.ScaleInt(factor, ref bottom);
			// The Padding constructor order is left, top, right, bottom, which differs from the
			// order the locals were read in.
			_padding = new Padding(left, top, right, bottom);

			// elements
			foreach (BaseElement elem in _elements)
				elem.Scale(factor);
			foreach (BaseElement elem in _topmostElements)
				elem.Scale(factor);
			foreach (Slide slide in _slides)
				slide.ScaleElements(factor);
		}

		/// <summary>
		/// Uses the same walk and matching rule as RefreshTiles, but each matching tile has its
		/// slide show stopped, and only tiles with ShowSlides set contribute to the layout request.
		/// </summary>
		internal void StartSlideshows()
		{
			if (_tileControl != null)
			{
				bool needLayout = false;
				GroupCollection groups = _tileControl.Groups;
				for (int gi = 0; gi < groups.Count; ++gi)
				{
					Group group = groups[gi];

					if (!group.Visible)
						continue;

					TileCollection tiles = group.Tiles;
					for (int ti = 0; ti < tiles.Count; ++ti)
					{
						Tile tile = tiles[ti];

						if (!tile.Visible)
							continue;

						// && binds tighter than ||: the default template also claims tiles whose
						// Template is null, while any template claims tiles that reference it.
						// Hidden groups and hidden tiles were already skipped above.
						if (_isDefault && tile.Template == null || tile.Template == this)
						{
							tile.StopSlideShow();
							if (tile.ShowSlides)
							{
								// needLayout accumulates with |=, so a single PerformLayout runs
								// after the walk however many tiles report true.
								needLayout |= tile.ConsumeValidBitmap();
							}
						}
					}
				}

				if (needLayout)
					_tileControl.PerformLayout();
			}
		}

		/// <summary>
		/// Called by the five refreshing setters and by ElementOwner.InvalidateLayout. For each
		/// visible matching tile it disposes slide bitmaps (passing false) and asks
		/// ConsumeValidBitmap whether a layout pass is needed; one PerformLayout follows if any
		/// tile said so.
		/// </summary>
		internal void RefreshTiles()
		{
			if (_tileControl != null)
			{
				bool needLayout = false;
				GroupCollection groups = _tileControl.Groups;
				for (int gi = 0; gi < groups.Count; ++gi)
				{
					Group group = groups[gi];

					if (!group.Visible)
						continue;

					TileCollection tiles = group.Tiles;
					for (int ti = 0; ti < tiles.Count; ++ti)
					{
						Tile tile = tiles[ti];

						if (!tile.Visible)
							continue;

						if (_isDefault && tile.Template == null || tile.Template == this)
						{
							tile.DisposeSlideBitmaps(false);

							needLayout |= tile.ConsumeValidBitmap();
						}
					}
				}

				if (needLayout)
					_tileControl.PerformLayout();
			}
		}

		/// <summary>
		/// Only top-level entries of Elements and TopmostElements are visited: image elements drop
		/// their compound cache and panels refresh their own images, while slide elements are not
		/// touched.
		/// </summary>
		internal void ReloadElementImages()
		{
			foreach (BaseElement elem in _elements)
			{
				ImageElement image = elem as ImageElement;
				if (image != null)
				{
					image.ClearCompoundCache();
				}
				else
				{
					PanelElement panel = elem as PanelElement;
					if (panel != null)
					{
						panel.RefreshImages();
					}
				}
			}
			foreach (BaseElement elem in _topmostElements)
			{
				ImageElement image = elem as ImageElement;
				if (image != null)
				{
					image.ClearCompoundCache();
				}
				else
				{
					PanelElement panel = elem as PanelElement;
					if (panel != null)
					{
						panel.RefreshImages();
					}
				}
			}
		}

		internal void PaintSlide(Graphics g, Tile tile, Slide slide)
		{
			// The surface is cleared only when the slide color has non-zero alpha, so a fully
			// transparent color leaves whatever the Graphics already held. The slide's elements
			// then render, and Paint fires with the slide in its arguments.
			Color back = slide.GetEffectiveBackColor(tile);
			if (back.A > 0)
				g.Clear(back);
			RenderElements(g, tile, slide.Elements);

			TemplatePaintEventArgs e = new TemplatePaintEventArgs(g, new Rectangle(0, 0, tile.Width, tile.Height), tile, slide);
			OnPaint(e);
		}

		internal void PaintTile(Graphics g, Tile tile)
		{
			Color back = GetActualBackColor(tile);
			// An empty color, for example from the Unbound selector with BackColor reset, clears
			// to Transparent instead.
			g.Clear(back.IsEmpty ? Color.Transparent : back);
			RenderElements(g, tile, _elements);

			TemplatePaintEventArgs e = new TemplatePaintEventArgs(g, new Rectangle(0, 0, tile.Width, tile.Height), tile);
			OnPaint(e);
		}

		internal void PaintTopmostBitmap(Graphics g, Tile tile, Bitmap topmosts)
		{
			// Starts from a transparent surface, copies the top-left tile-sized region of topmosts
			// to 0,0 and renders the topmost elements over it.
			g.Clear(Color.Transparent);
			g.DrawImage(topmosts, 0, 0, new Rectangle(0, 0, tile.Width, tile.Height), GraphicsUnit.Pixel);
			RenderElements(g, tile, _topmostElements);
		}

		internal void PaintTransition(Graphics g, Tile tile, Bitmap prevTop, Bitmap curTop, SlideTransition transition, double fraction)
		{
			// fraction is the transition progress, where 0 shows prevTop and 1 shows curTop. The
			// direction is first mapped through MapSlideTransition using the tile's Rtl flag.
			g.Clear(Color.Transparent);

			int width = tile.Width;
			int height = tile.Height;

			// background/current image
			SlideTransition actual = TileHelpers.MapSlideTransition(transition, tile.Rtl);
			switch (actual)
			{
				case SlideTransition.Fade:
					g.DrawImage(prevTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
					break;
				case SlideTransition.PushFromBottom:
					{
						// With height 100 and fraction 0.3, shift = (int)(30 + 0.5) = 30: prevTop
						// rows 30–99 are drawn at the top, and curTop rows 0–29 are drawn at y =
						// 70. Shift 0 or shift equal to height draws one whole frame instead of an
						// empty strip.
						int shift = (int)(fraction * height + 0.5);
						if (shift == 0)
						{
							g.DrawImage(prevTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else if (shift == height)
						{
							g.DrawImage(curTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else
						{
							g.DrawImage(prevTop, 0, 0, new Rectangle(0, shift, width, height - shift), GraphicsUnit.Pixel);
							g.DrawImage(curTop, 0, height - shift, new Rectangle(0, 0, width, shift), GraphicsUnit.Pixel);
						}
					}
					break;
				case SlideTransition.PushFromTop:
					{
						// Mirror of the bottom push: curTop's last shift rows are drawn at the
						// top, and prevTop's first height − shift rows are drawn starting at y =
						// shift.
						int shift = (int)(fraction * height + 0.5);
						if (shift == 0)
						{
							g.DrawImage(prevTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else if (shift == height)
						{
							g.DrawImage(curTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else
						{
							g.DrawImage(curTop, 0, 0, new Rectangle(0, height - shift, width, shift), GraphicsUnit.Pixel);
							g.DrawImage(prevTop, 0, shift, new Rectangle(0, 0, width, height - shift), GraphicsUnit.Pixel);
						}
					}
					break;
				case SlideTransition.PushFromLeft:
					{
						// With width 200 and fraction 0.25, shift = 50: curTop's rightmost 50
						// columns are drawn at x = 0, and prevTop's left 150 columns are drawn at
						// x = 50.
						int shift = (int)(fraction * width + 0.5);
						if (shift == 0)
						{
							g.DrawImage(prevTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else if (shift == width)
						{
							g.DrawImage(curTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else
						{
							g.DrawImage(curTop, 0, 0, new Rectangle(width - shift, 0, shift, height), GraphicsUnit.Pixel);
							g.DrawImage(prevTop, shift, 0, new Rectangle(0, 0, width - shift, height), GraphicsUnit.Pixel);
						}
					}
					break;
				case SlideTransition.PushFromRight:
					{
						// Mirror of the left push: prevTop's columns from shift onward are drawn
						// at x = 0, and curTop's first shift columns are drawn at x = width −
						// shift.
						int shift = (int)(fraction * width + 0.5);
						if (shift == 0)
						{
							g.DrawImage(prevTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else if (shift == width)
						{
							g.DrawImage(curTop, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
						}
						else
						{
							g.DrawImage(prevTop, 0, 0, new Rectangle(shift, 0, width - shift, height), GraphicsUnit.Pixel);
							g.DrawImage(curTop, width - shift, 0, new Rectangle(0, 0, shift, height), GraphicsUnit.Pixel);
						}
					}
					break;
			} // switch

			// foreground image
			if (transition == SlideTransition.Fade)
			{
				// For Fade, prevTop was drawn fully above and curTop is blended over it, with
				// alpha scaled by the matrix's [3][3] entry; for example, fraction 0.25 draws
				// curTop at a quarter of its alpha. The matrix is built once and reused, updating
				// only that entry on later calls.
				if (_fadeMatrix == null)
				{
					float[][] matrixElements = {
						new float[] {1,  0,  0,  0, 0},
						new float[] {0,  1,  0,  0, 0},
						new float[] {0,  0,  1,  0, 0},
						new float[] {0,  0,  0, (float)fraction, 0},
						new float[] {0,  0,  0,  0, 1}};
					_fadeMatrix = new ColorMatrix(matrixElements);
				} else
				{
					_fadeMatrix.Matrix33 = (float)fraction;
				}

				ImageAttributes attrb = new ImageAttributes();
				attrb.SetColorMatrix(_fadeMatrix);
				g.DrawImage(curTop, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, attrb);
				// The ImageAttributes object is created and disposed on each call; only the color
				// matrix is kept between frames.
				attrb.Dispose();
			}

			// topmost
			RenderElements(g, tile, _topmostElements);
		}

		private void RenderElements(Graphics g, Tile tile, ElementCollection elements)
		{
			// Padding is mirrored for right-to-left tiles. rest is the interior minus padding; for
			// example, a 100×80 tile with padding 5 on every side gives rest (5, 5, 90, 70).
			Padding padding = TileHelpers.GetActualPadding(Padding, tile.Rtl);
			Rectangle interior = new Rectangle(0, 0, tile.Width, tile.Height);
			Rectangle rest = interior;
			rest.X += padding.Left;
			rest.Width -= padding.Horizontal;
			rest.Y += padding.Top;
			rest.Height -= padding.Vertical;

			foreach (BaseElement elem in elements)
			{
				PanelElement panel = elem as PanelElement;
				// Docked panels take their space from rest by reference, so each docked panel
				// shrinks the area left for the next one, and element order decides docking. Other
				// elements are laid out against the full interior plus padding, unaffected by
				// docking.
				if (panel != null && panel.Dock != PanelDock.None)
				{
					panel.LayoutDocked(g, tile, ref rest);
				}
				else
				{
					elem.Layout(g, tile, interior, padding);
				}

				// An element whose layout produced a zero or negative width or height is laid out
				// but not drawn.
				if (elem.Width > 0 && elem.Height > 0)
				{
					elem.Render(g, tile);
				}
			}
		}

		private Color GetActualBackColor(Tile tile)
		{
			// Default asks the tile, Unbound uses this template's BackColor, and BackColor1 to
			// BackColor5 read the tile's numbered colors; any other selector value yields Magenta.
			switch (this.BackColorSelector)
			{
				case BackColorSelector.Default:
					return tile.GetBackColor();
				case BackColorSelector.Unbound:
					return this.BackColor;
				case BackColorSelector.BackColor1:
					return tile.BackColor1;
				case BackColorSelector.BackColor2:
					return tile.BackColor2;
				case BackColorSelector.BackColor3:
					return tile.BackColor3;
				case BackColorSelector.BackColor4:
					return tile.BackColor4;
				case BackColorSelector.BackColor5:
					return tile.BackColor5;
				default:
					return Color.Magenta;
			}
		}
		#endregion

		#region PRIVATE

		/// <summary>
		/// Set through SetOwner and cleared by Dispose for a non-default template; while it is
		/// null, RefreshTiles and StartSlideshows do nothing.
		/// </summary>
		private C1TileControl _tileControl;
		private bool _isDefault;    // indicates whether this is a default template
		private bool _disposed;     // indicates whether this template has been disposed

		// properties
		private string _name = string.Empty;
		private string _description = string.Empty;

		private bool _enabled = true;
		private IntValueSelector _enabledSelector = IntValueSelector.Unbound;
		private Color _backColor = Color.Empty;
		private BackColorSelector _backColorSelector = BackColorSelector.Default;
		private Padding _padding = Defaults.PaddingEmpty;

		private int _defaultHorizontalSize = 1;
		private int _defaultVerticalSize = 1;

		private ElementCollection _elements;
		private ElementCollection _topmostElements;
		private SlideCollection _slides;

		/// <summary>
		/// Created lazily by PaintTransition and mutated on every Fade frame, so it always holds
		/// the last fraction drawn.
		/// </summary>
		private ColorMatrix _fadeMatrix;

		#endregion
	}
}
