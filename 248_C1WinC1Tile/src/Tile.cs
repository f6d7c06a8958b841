using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1Tile.Localization;
using XmlUtil = C1.Framework.XmlUtil;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents a tile.
	/// </summary>
	[ToolboxItem(false)]
	[DefaultEvent("Click")]
	[DesignTimeVisible(false)]
	public class Tile : Component
	{
		#region flags

		const uint FLAG_DesignerHot		       = 0x00000001; // tile is hot in the designer
		const uint FLAG_DesignerSelected       = 0x00000002; // tile is selected in the designer
		const uint FLAG_DesignerSizable        = 0x00000004; // tile can be resized in the designer
		const uint FLAG_Hovering               = 0x00000008; // mouse pointer is within the tile
		const uint FLAG_Focused                = 0x00000010; // tile has focus
		const uint FLAG_Checked                = 0x00000020; // tile is checked
		const uint FLAG_CheckedChanging        = 0x00000040; // check-mark state is scheduled to change
		const uint FLAG_Visible                = 0x00000080; // tile is visible
		const uint FLAG_ShowSlides             = 0x00000100; // tile can show slides
		const uint FLAG_LayoutPassed           = 0x00000200; // tile has been processed by the layout engine
		const uint FLAG_InCollectionEditor     = 0x00000400; // tile is edited in the collection editor
		const uint FLAG_Moving                 = 0x00000800; // tile is being moved while resizing the entire control
		const uint FLAG_PendingState           = 0x00001000; // it is necessary to re-calculate the tile state
		const uint FLAG_InSlideShow            = 0x00002000; // tile is in the slide show mode
		const uint FLAG_InTransition           = 0x00004000; // slide transition in progress
		const uint FLAG_ValidBitmap            = 0x00008000; // bitmap is valid
		const uint FLAG_TextCutOff             = 0x00010000; // the text is to be drawn on more than one line
		const uint FLAG_Disposed               = 0x00020000; // the object has been disposed

		uint _flags;

		/// <summary>
		/// Determines whether the flag is set.
		/// </summary>
		/// <param name="flags"></param>
		/// <returns>True if the flag is set; false, otherwise.</returns>
		bool GetFlags(uint flags)
		{
			// True only when every bit in the mask is set.
			return (_flags & flags) == flags;
		}

		/// <summary>
		/// Sets or clears the given flag.
		/// </summary>
		/// <param name="flags"></param>
		/// <param name="value"></param>
		/// <returns>True if the flags really changed; false, otherwise.</returns>
		bool SetFlags(uint flags, bool value)
		{
			// Returns whether any bit actually changed, so callers repaint or raise events only on
			// a real change.
			if (value)
			{
				if ((_flags & flags) != flags)
				{
					_flags |= flags;
					return true;
				}
			}
			else
			{
				if ((_flags & flags) != 0)
				{
					_flags &= ~flags;
					return true;
				}
			}

			return false;
		}

		#endregion

		#region field declaration

		#region fields

		Group _group;

		internal Int64 NextTick;
		Bitmap[] _slideBmps;
		Bitmap _bmp;
		int _bmpWidth, _bmpHeight;
		Template _template;
		int _slideIndex;
		int _w, _h, _x, _y;
		int _infDelta, _checkDelta;

		#endregion

		#region properties

		string _name = string.Empty;			// backing field for ‘Name’ property
		Dictionary<TileProperty, object> _properties = new Dictionary<TileProperty, object>(); // backing fields for user-defined properties

		#region Location

		int _leftCell = 1;						// backing field for ‘LeftCell’ property
		int _topCell = 1;						// backing field for ‘TopCell’ property
		int _horizontalSize = 1;				// backing field for ‘HorizontalSize’ property
		int _verticalSize = 1;					// backing field for ‘VerticalSize’ property

		#endregion

		#region Common

		/// <summary>
		/// Gets a value indicating whether the tile has been disposed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			get
			{
				return GetFlags(FLAG_Disposed);
			}
		}

		/// <summary>
		/// Gets or sets the name of the tile.
		/// </summary>
		/// <remarks>
		/// When the tile is sited, the name of the site is returned.
		/// </remarks>
		[Browsable(false)]
		public string Name
		{
			get
			{
				ISite site = this.Site;
				// A sited tile reports the designer site name. The name set locally is kept in
				// _name and shown through StoredName.
				return site == null ? _name : site.Name;
			}
			set
			{
				_name = value ?? string.Empty;
			}
		}

		internal string StoredName
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1TileControl"/> that owns the tile.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TileControl TileControl
		{
			get
			{
				return _group == null ? null : _group.TileControl;
			}
		}

		/// <summary>
		/// Gets or sets the owner group of the tile.
		/// </summary>
		/// <remarks>
		/// The tile can be moved only to another group of the same <see cref="C1TileControl"/>.
		/// This property is read-only in the collection editor.
		/// </remarks>
		[C1Category("Design")]
		[C1Description("Tile.Group", "Gets or sets the owner group of the tile (read-only in the collection editor).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(Design.GroupRefConverter))]
		public Group Group
		{
			get
			{
				return _group;
			}
			set
			{
				Group oldGroup = _group;

				// Moves only between two different groups, and never from inside the collection
				// editor, where the property is read-only.
				if (oldGroup == null || value == null || object.ReferenceEquals(oldGroup, value) || this.InCollectionEditor)
				{
					return;
				}

				C1TileControl tileControl = oldGroup.TileControl;

				// The target group must belong to the same tile control as the current group.
				if (tileControl == null || !object.ReferenceEquals(tileControl, value.TileControl))
				{
					return;
				}

				IComponentChangeService changeService = tileControl.GetChangeService();

				// Outside the designer there is no change service, so the tile is moved directly
				// without undo support.
				if (changeService == null)
				{
					oldGroup.Tiles.Remove(this);
					value.Tiles.Add(this);
				}
				else
				{
					Exception error = null;
					DesignerTransaction transaction = tileControl.GetDesignerHost().CreateTransaction(
						string.Format(Localization.Strings.MoveItemTransaction, this.Name, oldGroup.Name, value.Name));

					try
					{
						// The descriptor of the old group is also used for the new group. Both are
						// Group instances and have the same Tiles property.
						PropertyDescriptor tilesProperty = TypeDescriptor.GetProperties(oldGroup).Find("Tiles", false);

						// Changing and Changed notices around each collection edit let the
						// designer record undo and serialize both groups.
						changeService.OnComponentChanging(oldGroup, tilesProperty);
						oldGroup.Tiles.Remove(this);
						changeService.OnComponentChanged(oldGroup, tilesProperty, null, null);

						changeService.OnComponentChanging(value, tilesProperty);
						value.Tiles.Add(this);
						changeService.OnComponentChanged(value, tilesProperty, null, null);

						if (transaction != null)
						{
							transaction.Commit();
						}
					}
					catch (Exception ex)
					{
						error = ex;

						if (transaction != null)
						{
							transaction.Cancel();
						}
					}

					if (error != null)
					{
						throw error;
					}
				}

				// The moved tile is brought into view in its new place.
				tileControl.ScrollToTile(this, true);
			}
		}

		/// <summary>
		/// Gets or sets the index of the tile in the owner group's <see cref="Group.Tiles"/> collection.
		/// </summary>
		/// <returns>The index of the tile, or -1 if the tile doesn't belong to a group.</returns>
		/// <remarks>
		/// This property is read-only in the collection editor.
		/// </remarks>
		[C1Category("Design")]
		[C1Description("Tile.Index", "Gets or sets the index of tile in owner group's Tiles collection (read-only in the collection editor).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get
			{
				return _group != null ? _group.Tiles.IndexOf(this) : -1;
			}
			set
			{
				Group group = _group;

				if (group == null || value < 0 || this.InCollectionEditor)
				{
					return;
				}

				C1TileControl tileControl = group.TileControl;
				TileCollection tiles = group.Tiles;
				int oldIndex = tiles.IndexOf(this);

				// An index past the end is clamped to the last position.
				if (value >= tiles.Count)
				{
					value = tiles.Count - 1;
				}

				// Nothing to do if the index is unchanged or the tile is no longer in its group's
				// collection.
				if (tileControl == null || oldIndex == value || oldIndex < 0)
				{
					return;
				}

				IComponentChangeService changeService = tileControl.GetChangeService();

				if (changeService == null)
				{
					tiles.RemoveAt(oldIndex);
					tiles.Insert(value, this);
				}
				else
				{
					Exception error = null;
					DesignerTransaction transaction = tileControl.GetDesignerHost().CreateTransaction(
						Localization.Strings.SetIndexPropertyTransaction);

					try
					{
						PropertyDescriptor tilesProperty = TypeDescriptor.GetProperties(group).Find("Tiles", false);

						changeService.OnComponentChanging(group, tilesProperty);
						tiles.RemoveAt(oldIndex);
						tiles.Insert(value, this);
						changeService.OnComponentChanged(group, tilesProperty, null, null);

						if (transaction != null)
						{
							transaction.Commit();
						}
					}
					catch (Exception ex)
					{
						error = ex;

						if (transaction != null)
						{
							transaction.Cancel();
						}
					}

					if (error != null)
					{
						throw error;
					}
				}

				tileControl.ScrollToTile(this, true);
			}
		}

		/// <summary>
		/// Gets or sets the tile template.
		/// </summary>
		/// <returns>A <see cref="Template"/> used to render the tile. The default is a null reference, meaning the default template of the <see cref="C1TileControl"/> is used.</returns>
		[C1Category("Appearance")]
		[C1Description("Tile.Template", "Gets or sets the tile template.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(Design.TemplateRefConverter))]
		public Template Template
		{
			get
			{
				return _template;
			}
			set
			{
				if (!object.ReferenceEquals(_template, value))
				{
					_template = value;

					// The slide list may differ in the new template, so the show restarts on the
					// next bitmap build.
					if (this.ShowSlides)
					{
						this.ToPendingSlideShow();
					}

					Invalidate();
				}
			}
		}

		internal void SetInitTemplate(Template t)
		{
			_template = t;
		}

		/// <summary>
		/// Gets the X coordinate of the tile within its group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int X
		{
			get
			{
				return _x;
			}
		}

		/// <summary>
		/// Gets the Y coordinate of the tile within its group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Y
		{
			get
			{
				return _y;
			}
		}

		/// <summary>
		/// Gets the width of the tile, in pixels.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get
			{
				return _w;
			}
		}

		/// <summary>
		/// Gets the height of the tile, in pixels.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get
			{
				return _h;
			}
		}

		#endregion

		#region Appearance

		#region Default

		#region BackColor

		/// <summary>
		/// Specifies the background color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the background color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetBackColor"/>
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Tile.BackColor", "Specifies the background color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color BackColor
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.BackColor, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				// Setting Empty removes the entry, so only non-default values take space and
				// ShouldSerialize reflects explicit settings.
				if (this.BackColor != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.BackColor);
					}
					else
					{
						_properties[TileProperty.BackColor] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="BackColor"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return _properties.ContainsKey(TileProperty.BackColor);
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to it's default.
		/// </summary>
		public void ResetBackColor()
		{
			this.BackColor = Color.Empty;
		}

		internal void SetInitBackColor(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.BackColor] = value; }
		}

		#endregion

		#region ForeColor

		/// <summary>
		/// Specifies the foreground color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the foreground color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetForeColor"/>
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Tile.ForeColor", "Specifies the foreground color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color ForeColor
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ForeColor, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.ForeColor != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.ForeColor);
					}
					else
					{
						_properties[TileProperty.ForeColor] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="ForeColor"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor()
		{
			return _properties.ContainsKey(TileProperty.ForeColor);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor"/> property to it's default.
		/// </summary>
		public void ResetForeColor()
		{
			this.ForeColor = Color.Empty;
		}

		internal void SetInitForeColor(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.ForeColor] = value; }
		}

		#endregion

		#region Image

		/// <summary>
		/// Specifies an image displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Image"/> object that indicates the image. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		/// <remarks>
		/// If for a tile both <see cref="Image"/> and <see cref="ImageList"/> with <see cref="ImageIndex"/> or <see cref="ImageKey"/> are present, the second one gets priority.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Tile.Image", "Specifies an image displayed on the tile.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Image Image
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Image, out value))
				{
					return (Image)value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (this.Image != value)
				{
					if (value == null)
					{
						_properties.Remove(TileProperty.Image);
					}
					else
					{
						_properties[TileProperty.Image] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImage(Image value)
		{
			if (value != null) { _properties[TileProperty.Image] = value; }
		}

		#endregion

		#region ImageList

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.ImageList"/> with image resources of the tile.
		/// </summary>
		/// <returns>An <see cref="ImageList"/> that provides the images of the tile.</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageList ImageList
		{
			get
			{
				C1TileControl tileControl = this.TileControl;
				return tileControl == null ? null : tileControl.ImageList;
			}
		}

		#region ImageIndex

		/// <summary>
		/// The index of an image in the <see cref="C1TileControl.ImageList"/>.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value, designating an image displayed on the tile. The default is -1.</returns>
		/// <remarks>
		/// If for a tile both <see cref="Image"/> and <see cref="ImageList"/> with <see cref="ImageIndex"/> or <see cref="ImageKey"/> are present, the second one gets priority.
		/// This property is reset to it's default value (-1) when the <see cref="ImageKey"/> property is set.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Tile.ImageIndex", "The index of an image in the C1TileControl.ImageList.")]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")] // Similar to ImageIndexConverter
		[TypeConverterAttribute(typeof(ImageIndexConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue(-1)]
		[Localizable(true)]
		[RelatedImageList("ImageList")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ImageIndex
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ImageIndex, out value))
				{
					return (int)value;
				}
				else
				{
					return -1;
				}
			}
			set
			{
				if (this.ImageIndex != value)
				{
					// Any negative index means unset, which reads back as -1.
					if (value < 0)
					{
						_properties.Remove(TileProperty.ImageIndex);
					}
					else
					{
						// Index and key exclude each other. Setting a valid index drops the key.
						_properties.Remove(TileProperty.ImageKey);
						_properties[TileProperty.ImageIndex] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImageIndex(int value)
		{
			if (value >= 0) { _properties[TileProperty.ImageIndex] = value; }
		}

		#endregion

		#region ImageKey

		/// <summary>
		/// The image key in the <see cref="C1TileControl.ImageList"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> designating an image displayed on the tile. The default is an empty string ("").</returns>
		/// <remarks>
		/// If for a tile both <see cref="Image"/> and <see cref="ImageList"/> with <see cref="ImageIndex"/> or <see cref="ImageKey"/> are present, the second one gets priority.
		/// This property is reset to it's default value (empty string) when the <see cref="ImageIndex"/> property is set.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Tile.ImageKey", "The image key in the C1TileControl.ImageList.")]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")] // Similar to ImageIndexConverter
		[TypeConverterAttribute(typeof(ImageKeyConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		[Localizable(true)]
		[RelatedImageList("ImageList")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string ImageKey
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ImageKey, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.ImageKey != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.ImageKey);
					}
					else
					{
						// Setting a key drops any index.
						_properties.Remove(TileProperty.ImageIndex);
						_properties[TileProperty.ImageKey] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImageKey(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.ImageKey] = value; }
		}

		#endregion

		#endregion
		#region Symbol

		/// <summary>
		/// Specifies a symbol associated with the tile.
		/// </summary>
		/// <returns>A <see cref="TileSymbol"/> enumeration value associated with the tile. The default is <see cref="TileSymbol.Power"/>.</returns>
		[C1Category("Appearance")]
		[C1Description("Tile.Symbol", "Specifies a symbol associated with the tile.")]
		[DefaultValue(TileSymbol.Power)]
		[Editor(typeof(Design.SymbolEditor), typeof(UITypeEditor))]
		public TileSymbol Symbol
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Symbol, out value))
				{
					return (TileSymbol)value;
				}
				else
				{
					return TileSymbol.Power;
				}
			}
			set
			{
				if (this.Symbol != value)
				{
					// The default symbol is stored as the absence of an entry.
					if (value == TileSymbol.Power)
					{
						_properties.Remove(TileProperty.Symbol);
					}
					else
					{
						_properties[TileProperty.Symbol] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitSymbol(TileSymbol value)
		{
			if (value != TileSymbol.Power) { _properties[TileProperty.Symbol] = value; }
		}

		#endregion

		#endregion

		#region Data

		/// <summary>
		/// User-defined data associated with the tile.
		/// </summary>
		/// <returns>An <see cref="Object"/> associated with the tile. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		[C1Category("Data")]
		[C1Description("Tile.Tag", "User-defined data associated with the tile.")]
		[Bindable(true)]
		[DefaultValue(null)]
		[Localizable(false)]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
		public object Tag
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Tag, out value))
				{
					return value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Tag does not repaint, because it is not drawn.
				if (value == null)
				{
					_properties.Remove(TileProperty.Tag);
				}
				else
				{
					_properties[TileProperty.Tag] = value;
				}
			}
		}

		#region Texts & Images & Values

		#region Text

		/// <summary>
		/// Specifies the text on the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the text of the tile. The default is an empty string ("").</returns>
		[C1Category("Appearance")]
		[C1Description("Tile.Text", "Specifies the text on the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text);
					}
					else
					{
						_properties[TileProperty.Text] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text] = value; }
		}

		#endregion

		#region ToolTipText

		/// <summary>
		/// Specifies the tooltip text for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> the displayed tooltip text. The default is an empty string ("").</returns>
		[C1Category("Appearance")]
		[C1Description("Tile.ToolTipText", "Specifies the tooltip text for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTipText
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ToolTipText, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				// The tooltip is not drawn on the tile, so no repaint is needed.
				if (string.IsNullOrEmpty(value))
				{
					_properties.Remove(TileProperty.ToolTipText);
				}
				else
				{
					_properties[TileProperty.ToolTipText] = value;
				}
			}
		}

		internal void SetInitToolTipText(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.ToolTipText] = value; }
		}

		#endregion

		#region IntValue

		/// <summary>
		/// Specifies an integer value that can be used by template elements.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 0.</returns>
		/// <remarks>
		/// This value can be used to select a slide for an image element, determine colors, display a text or other purposes.
		/// Such slide selector can be configured at the element level.
		/// </remarks>
		[C1Category("Data")]
		[C1Description("Tile.IntValue", "Specifies an integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.IntValue, out value))
				{
					return (int)value;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (this.IntValue != value)
				{
					if (value == 0)
					{
						_properties.Remove(TileProperty.IntValue);
					}
					else
					{
						_properties[TileProperty.IntValue] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitIntValue(int value)
		{
			if (value != 0) { _properties[TileProperty.IntValue] = value; }
		}

		#endregion

		#region More Colors

		#region BackColor1

		/// <summary>
		/// Specifies the first additional background color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the first additional background color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetBackColor1"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor1", "Specifies the first additional background color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color BackColor1
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.BackColor1, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.BackColor1 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.BackColor1);
					}
					else
					{
						_properties[TileProperty.BackColor1] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor1"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="BackColor1"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor1()
		{
			return _properties.ContainsKey(TileProperty.BackColor1);
		}

		/// <summary>
		/// Resets the <see cref="BackColor1"/> property to it's default.
		/// </summary>
		public void ResetBackColor1()
		{
			this.BackColor1 = Color.Empty;
		}

		internal void SetInitBackColor1(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.BackColor1] = value; }
		}

		#endregion

		#region BackColor2

		/// <summary>
		/// Specifies the second additional background color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the second additional background color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetBackColor2"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor2", "Specifies the second additional background color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color BackColor2
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.BackColor2, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.BackColor2 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.BackColor2);
					}
					else
					{
						_properties[TileProperty.BackColor2] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor2"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="BackColor2"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor2()
		{
			return _properties.ContainsKey(TileProperty.BackColor2);
		}

		/// <summary>
		/// Resets the <see cref="BackColor2"/> property to it's default.
		/// </summary>
		public void ResetBackColor2()
		{
			this.BackColor2 = Color.Empty;
		}

		internal void SetInitBackColor2(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.BackColor2] = value; }
		}

		#endregion

		#region BackColor3

		/// <summary>
		/// Specifies the third additional background color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the third additional background color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetBackColor3"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor3", "Specifies the third additional background color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color BackColor3
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.BackColor3, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.BackColor3 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.BackColor3);
					}
					else
					{
						_properties[TileProperty.BackColor3] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor3"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="BackColor3"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor3()
		{
			return _properties.ContainsKey(TileProperty.BackColor3);
		}

		/// <summary>
		/// Resets the <see cref="BackColor3"/> property to it's default.
		/// </summary>
		public void ResetBackColor3()
		{
			this.BackColor3 = Color.Empty;
		}

		internal void SetInitBackColor3(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.BackColor3] = value; }
		}

		#endregion

		#region BackColor4

		/// <summary>
		/// Specifies the fourth additional background color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the fourth additional background color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetBackColor4"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor4", "Specifies the fourth additional background color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color BackColor4
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.BackColor4, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.BackColor4 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.BackColor4);
					}
					else
					{
						_properties[TileProperty.BackColor4] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor4"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="BackColor4"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor4()
		{
			return _properties.ContainsKey(TileProperty.BackColor4);
		}

		/// <summary>
		/// Resets the <see cref="BackColor4"/> property to it's default.
		/// </summary>
		public void ResetBackColor4()
		{
			this.BackColor4 = Color.Empty;
		}

		internal void SetInitBackColor4(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.BackColor4] = value; }
		}

		#endregion

		#region BackColor5

		/// <summary>
		/// Specifies the fifth additional background color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the fifth additional background color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetBackColor5"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.BackColor5", "Specifies the fifth additional background color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color BackColor5
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.BackColor5, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.BackColor5 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.BackColor5);
					}
					else
					{
						_properties[TileProperty.BackColor5] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor5"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="BackColor5"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor5()
		{
			return _properties.ContainsKey(TileProperty.BackColor5);
		}

		/// <summary>
		/// Resets the <see cref="BackColor5"/> property to it's default.
		/// </summary>
		public void ResetBackColor5()
		{
			this.BackColor5 = Color.Empty;
		}

		internal void SetInitBackColor5(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.BackColor5] = value; }
		}

		#endregion

		#region ForeColor1

		/// <summary>
		/// Specifies the first additional foreground color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the first additional foreground color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetForeColor1"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor1", "Specifies the first additional foreground color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color ForeColor1
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ForeColor1, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.ForeColor1 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.ForeColor1);
					}
					else
					{
						_properties[TileProperty.ForeColor1] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor1"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="ForeColor1"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor1()
		{
			return _properties.ContainsKey(TileProperty.ForeColor1);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor1"/> property to it's default.
		/// </summary>
		public void ResetForeColor1()
		{
			this.ForeColor1 = Color.Empty;
		}

		internal void SetInitForeColor1(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.ForeColor1] = value; }
		}

		#endregion

		#region ForeColor2

		/// <summary>
		/// Specifies the second additional foreground color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the second additional foreground color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetForeColor2"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor2", "Specifies the second additional foreground color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color ForeColor2
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ForeColor2, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.ForeColor2 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.ForeColor2);
					}
					else
					{
						_properties[TileProperty.ForeColor2] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor2"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="ForeColor2"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor2()
		{
			return _properties.ContainsKey(TileProperty.ForeColor2);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor2"/> property to it's default.
		/// </summary>
		public void ResetForeColor2()
		{
			this.ForeColor2 = Color.Empty;
		}

		internal void SetInitForeColor2(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.ForeColor2] = value; }
		}

		#endregion

		#region ForeColor3

		/// <summary>
		/// Specifies the third additional foreground color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the third additional foreground color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetForeColor3"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor3", "Specifies the third additional foreground color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color ForeColor3
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ForeColor3, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.ForeColor3 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.ForeColor3);
					}
					else
					{
						_properties[TileProperty.ForeColor3] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor3"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="ForeColor3"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor3()
		{
			return _properties.ContainsKey(TileProperty.ForeColor3);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor3"/> property to it's default.
		/// </summary>
		public void ResetForeColor3()
		{
			this.ForeColor3 = Color.Empty;
		}

		internal void SetInitForeColor3(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.ForeColor3] = value; }
		}

		#endregion

		#region ForeColor4

		/// <summary>
		/// Specifies the fourth additional foreground color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the fourth additional foreground color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetForeColor4"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor4", "Specifies the fourth additional foreground color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color ForeColor4
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ForeColor4, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.ForeColor4 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.ForeColor4);
					}
					else
					{
						_properties[TileProperty.ForeColor4] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor4"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="ForeColor4"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor4()
		{
			return _properties.ContainsKey(TileProperty.ForeColor4);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor4"/> property to it's default.
		/// </summary>
		public void ResetForeColor4()
		{
			this.ForeColor4 = Color.Empty;
		}

		internal void SetInitForeColor4(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.ForeColor4] = value; }
		}

		#endregion

		#region ForeColor5

		/// <summary>
		/// Specifies the fifth additional foreground color for the tile.
		/// </summary>
		/// <returns>A <see cref="Color"/> that indicates the fifth additional foreground color for tile. The default is <see cref="Color.Empty"/>.</returns>
		/// <remarks>
		/// To reset given property to it's default use next statements:<code language="cs">tile.</code><code language="other">tile.</code>
		/// <see cref="Tile.ResetForeColor5"/>
		/// </remarks>
		[C1Category("MoreColors", "More Colors")]
		[C1Description("Tile.ForeColor5", "Specifies the fifth additional foreground color for the tile.")]
		[Localizable(true)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly",
		Justification = "Interaction with WinForms Form Designer")]
		public Color ForeColor5
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.ForeColor5, out value))
				{
					return (Color)value;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				if (this.ForeColor5 != value)
				{
					if (value.IsEmpty)
					{
						_properties.Remove(TileProperty.ForeColor5);
					}
					else
					{
						_properties[TileProperty.ForeColor5] = value;
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor5"/> property should be persisted.
		/// </summary>
		/// <returns>true it the <see cref="ForeColor5"/> property should be persisted; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor5()
		{
			return _properties.ContainsKey(TileProperty.ForeColor5);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor5"/> property to it's default.
		/// </summary>
		public void ResetForeColor5()
		{
			this.ForeColor5 = Color.Empty;
		}

		internal void SetInitForeColor5(Color value)
		{
			if (!value.IsEmpty) { _properties[TileProperty.ForeColor5] = value; }
		}

		#endregion

		#endregion

		#region More Images

		#region Image1

		/// <summary>
		/// Specifies the first additional image that can be displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Image"/> object that indicates the additional image. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image1", "Specifies the first additional image that can be displayed on the tile.")]
		[DefaultValue(null)]
		public Image Image1
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Image1, out value))
				{
					return (Image)value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (this.Image1 != value)
				{
					if (value == null)
					{
						_properties.Remove(TileProperty.Image1);
					}
					else
					{
						_properties[TileProperty.Image1] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImage1(Image value)
		{
			if (value != null) { _properties[TileProperty.Image1] = value; }
		}

		#endregion

		#region Image2

		/// <summary>
		/// Specifies the second additional image that can be displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Image"/> object that indicates the additional image. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image2", "Specifies the second additional image that can be displayed on the tile.")]
		[DefaultValue(null)]
		public Image Image2
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Image2, out value))
				{
					return (Image)value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (this.Image2 != value)
				{
					if (value == null)
					{
						_properties.Remove(TileProperty.Image2);
					}
					else
					{
						_properties[TileProperty.Image2] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImage2(Image value)
		{
			if (value != null) { _properties[TileProperty.Image2] = value; }
		}

		#endregion

		#region Image3

		/// <summary>
		/// Specifies the third additional image that can be displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Image"/> object that indicates the additional image. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image3", "Specifies the third additional image that can be displayed on the tile.")]
		[DefaultValue(null)]
		public Image Image3
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Image3, out value))
				{
					return (Image)value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (this.Image3 != value)
				{
					if (value == null)
					{
						_properties.Remove(TileProperty.Image3);
					}
					else
					{
						_properties[TileProperty.Image3] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImage3(Image value)
		{
			if (value != null) { _properties[TileProperty.Image3] = value; }
		}

		#endregion

		#region Image4

		/// <summary>
		/// Specifies the fourth additional image that can be displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Image"/> object that indicates the additional image. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image4", "Specifies the fourth additional image that can be displayed on the tile.")]
		[DefaultValue(null)]
		public Image Image4
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Image4, out value))
				{
					return (Image)value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (this.Image4 != value)
				{
					if (value == null)
					{
						_properties.Remove(TileProperty.Image4);
					}
					else
					{
						_properties[TileProperty.Image4] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImage4(Image value)
		{
			if (value != null) { _properties[TileProperty.Image4] = value; }
		}

		#endregion

		#region Image5

		/// <summary>
		/// Specifies the fifth additional image that can be displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Image"/> object that indicates the additional image. The default is a null reference (<code language="cs">Nothing</code> in VB).</returns>
		[C1Category("MoreImages", "More Images")]
		[C1Description("Tile.Image5", "Specifies the fifth additional image that can be displayed on the tile.")]
		[DefaultValue(null)]
		public Image Image5
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Image5, out value))
				{
					return (Image)value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (this.Image5 != value)
				{
					if (value == null)
					{
						_properties.Remove(TileProperty.Image5);
					}
					else
					{
						_properties[TileProperty.Image5] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitImage5(Image value)
		{
			if (value != null) { _properties[TileProperty.Image5] = value; }
		}

		#endregion

		#endregion

		#region More Text

		#region Text1

		/// <summary>
		/// Specifies the first additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text1", "Specifies the first additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text1
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text1, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text1 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text1);
					}
					else
					{
						_properties[TileProperty.Text1] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText1(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text1] = value; }
		}

		#endregion

		#region Text2

		/// <summary>
		/// Specifies the second additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text2", "Specifies the second additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text2
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text2, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text2 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text2);
					}
					else
					{
						_properties[TileProperty.Text2] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText2(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text2] = value; }
		}

		#endregion

		#region Text3

		/// <summary>
		/// Specifies the third additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text3", "Specifies the third additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text3
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text3, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text3 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text3);
					}
					else
					{
						_properties[TileProperty.Text3] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText3(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text3] = value; }
		}

		#endregion

		#region Text4

		/// <summary>
		/// Specifies the fourth additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text4", "Specifies the fourth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text4
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text4, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text4 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text4);
					}
					else
					{
						_properties[TileProperty.Text4] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText4(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text4] = value; }
		}

		#endregion

		#region Text5

		/// <summary>
		/// Specifies the fifth additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text5", "Specifies the fifth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text5
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text5, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text5 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text5);
					}
					else
					{
						_properties[TileProperty.Text5] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText5(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text5] = value; }
		}

		#endregion

		#region Text6

		/// <summary>
		/// Specifies the sixth additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text6", "Specifies the sixth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text6
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text6, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text6 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text6);
					}
					else
					{
						_properties[TileProperty.Text6] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText6(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text6] = value; }
		}

		#endregion

		#region Text7

		/// <summary>
		/// Specifies the seventh additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text7", "Specifies the seventh additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text7
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text7, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text7 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text7);
					}
					else
					{
						_properties[TileProperty.Text7] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText7(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text7] = value; }
		}

		#endregion

		#region Text8

		/// <summary>
		/// Specifies the eighth additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text8", "Specifies the eighth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text8
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text8, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text8 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text8);
					}
					else
					{
						_properties[TileProperty.Text8] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText8(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text8] = value; }
		}

		#endregion

		#region Text9

		/// <summary>
		/// Specifies the ninth additional text string for the tile.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the additional text of the tile. The default is an empty string ("").</returns>
		[C1Category("MoreText", "More Text")]
		[C1Description("Tile.Text9", "Specifies the ninth additional text string for the tile.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text9
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.Text9, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.Text9 != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.Text9);
					}
					else
					{
						_properties[TileProperty.Text9] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitText9(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.Text9] = value; }
		}

		#endregion

		#endregion

		#region More Values

		#region IntValue1

		/// <summary>
		/// Specifies the first additional integer value that can be used by template elements.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 0.</returns>
		/// <remarks>
		/// This value can be used to select a slide for an image element, determine colors, display a text or other purposes.
		/// Such slide selector can be configured at the element level.
		/// </remarks>
		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue1", "Specifies the first additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue1
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.IntValue1, out value))
				{
					return (int)value;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (this.IntValue1 != value)
				{
					if (value == 0)
					{
						_properties.Remove(TileProperty.IntValue1);
					}
					else
					{
						_properties[TileProperty.IntValue1] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitIntValue1(int value)
		{
			if (value != 0) { _properties[TileProperty.IntValue1] = value; }
		}

		#endregion

		#region IntValue2

		/// <summary>
		/// Specifies the second additional integer value that can be used by template elements.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 0.</returns>
		/// <remarks>
		/// This value can be used to select a slide for an image element, determine colors, display a text or other purposes.
		/// Such slide selector can be configured at the element level.
		/// </remarks>
		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue2", "Specifies the second additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue2
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.IntValue2, out value))
				{
					return (int)value;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (this.IntValue2 != value)
				{
					if (value == 0)
					{
						_properties.Remove(TileProperty.IntValue2);
					}
					else
					{
						_properties[TileProperty.IntValue2] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitIntValue2(int value)
		{
			if (value != 0) { _properties[TileProperty.IntValue2] = value; }
		}

		#endregion

		#region IntValue3

		/// <summary>
		/// Specifies the third additional integer value that can be used by template elements.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 0.</returns>
		/// <remarks>
		/// This value can be used to select a slide for an image element, determine colors, display a text or other purposes.
		/// Such slide selector can be configured at the element level.
		/// </remarks>
		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue3", "Specifies the third additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue3
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.IntValue3, out value))
				{
					return (int)value;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (this.IntValue3 != value)
				{
					if (value == 0)
					{
						_properties.Remove(TileProperty.IntValue3);
					}
					else
					{
						_properties[TileProperty.IntValue3] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitIntValue3(int value)
		{
			if (value != 0) { _properties[TileProperty.IntValue3] = value; }
		}

		#endregion

		#region IntValue4

		/// <summary>
		/// Specifies the fourth additional integer value that can be used by template elements.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 0.</returns>
		/// <remarks>
		/// This value can be used to select a slide for an image element, determine colors, display a text or other purposes.
		/// Such slide selector can be configured at the element level.
		/// </remarks>
		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue4", "Specifies the fourth additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue4
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.IntValue4, out value))
				{
					return (int)value;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (this.IntValue4 != value)
				{
					if (value == 0)
					{
						_properties.Remove(TileProperty.IntValue4);
					}
					else
					{
						_properties[TileProperty.IntValue4] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitIntValue4(int value)
		{
			if (value != 0) { _properties[TileProperty.IntValue4] = value; }
		}

		#endregion

		#region IntValue5

		/// <summary>
		/// Specifies the fifth additional integer value that can be used by template elements.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 0.</returns>
		/// <remarks>
		/// This value can be used to select a slide for an image element, determine colors, display a text or other purposes.
		/// Such slide selector can be configured at the element level.
		/// </remarks>
		[C1Category("MoreValues", "More Values")]
		[C1Description("Tile.IntValue5", "Specifies the fifth additional integer value that can be used by template elements.")]
		[DefaultValue(0)]
		public int IntValue5
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.IntValue5, out value))
				{
					return (int)value;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (this.IntValue5 != value)
				{
					if (value == 0)
					{
						_properties.Remove(TileProperty.IntValue5);
					}
					else
					{
						_properties[TileProperty.IntValue5] = value;
					}

					Invalidate();
				}
			}
		}

		internal void SetInitIntValue5(int value)
		{
			if (value != 0) { _properties[TileProperty.IntValue5] = value; }
		}

		#endregion

		#endregion

		#endregion

		#endregion

		#endregion

		#region Behavior

		#region ShowSlides

		/// <summary>
		/// Indicates whether the tile can show slides.
		/// </summary>
		/// <returns>A <see cref="Boolean"/> value, specifying whether the tile can show slides. The default is <c>true</c>.</returns>
		[C1Category("Behavior")]
		[C1Description("Tile.ShowSlides", "Indicates whether the tile can show slides.")]
		[DefaultValue(true)]
		public bool ShowSlides
		{
			get
			{
				return GetFlags(FLAG_ShowSlides);
			}
			set
			{
				// The slide show is restarted only when the template actually has slides.
				if (SetFlags(FLAG_ShowSlides, value))
				{
					Template t = this.GetTemplate();
					if (t != null && t.Slides.Count > 0)
					{
						this.ToPendingSlideShow();
						Invalidate();
					}
				}
			}
		}

		internal void SetInitShowSlides(bool value)
		{
			SetFlags(FLAG_ShowSlides, value);
		}

		#endregion

		#region SlideIndex

		/// <summary>
		/// Index of the slide currently displayed on the tile.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. If the tile is not showing slides right now, this property returns -1.</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SlideIndex
		{
			get
			{
				return this.InSlideShow ? _slideIndex : -1;
			}
		}

		#endregion

		#region Visible

		/// <summary>
		/// Indicates whether the tile is visible.
		/// </summary>
		/// <returns>A <see cref="Boolean"/> value, specifying whether the tile is visible. The default is <c>true</c>.</returns>
		[C1Category("Behavior")]
		[C1Description("Tile.Visible", "Indicates whether the tile is visible.")]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return GetFlags(FLAG_Visible);
			}
			set
			{
				if (SetFlags(FLAG_Visible, value))
				{
					if (_group != null)
					{
						// Checked tiles are cleared before the group is marked dirty, so
						// CheckedChanged is not raised for a tile that is being hidden.
						if (this.Checked && _group.TileControl != null)
						{   // this is first to prevent CheckedChanged being wrongly executed
							_group.TileControl.ClearCheckedTiles();
						}
						_group.SetDirty(true, false);
					}

					// A hidden tile drops its slide show and bitmap, and it must be laid out again
					// before Invalidate repaints it.
					if (!value)
					{
						this.ToPendingSlideShow();
						this.LayoutPassed = false;
						this.DisposeBitmap();
					}
				}
			}
		}

		internal void SetInitVisible(bool value)
		{
			SetFlags(FLAG_Visible, value);
		}

		#endregion

		#region Checked

		/// <summary>
		/// Specifies whether the tile is checked.
		/// </summary>
		/// <returns>A <see cref="Boolean"/> value, specifying whether the tile is checked. The default is <c>false</c>.</returns>
		/// <remarks>
		/// Set this property to <c>true</c> to check the <see cref="Tile"/>.
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("Tile.Checked", "Specifies whether the tile is checked.")]
		[DefaultValue(false)]
		public bool Checked
		{
			get
			{
				return this.GetFlags(FLAG_Checked);
			}
			set
			{
				// Only a real change repaints and raises the events.
				if (this.SetFlags(FLAG_Checked, value))
				{
					Invalidate();

					this.RaiseCheckedChanged();
				}
			}
		}

		/// <summary>
		/// Sets the Checked flag without raising the collateral events. Used when deserializing the tile.
		/// </summary>
		internal void SetInitChecked()
		{
			SetFlags(FLAG_Checked, true);
		}

		#endregion

		#region Enabled

		/// <summary>
		/// Indicates whether the tile is enabled.
		/// </summary>
		/// <returns>A <see cref="Boolean"/> value, specifying whether the tile is enabled. The default is <c>true</c>.</returns>
		/// <remarks>
		/// This property is specified externally rather than by the <see cref="Tile"/> object.
		/// Instead, it is taken from the template's <see cref="Template.Enabled"/> and/or <see cref="Template.EnabledSelector"/> properties,
		/// both can be anywhere in the template hierarchy.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{
			get
			{
				Template t = this.GetTemplate(); // always returns a template, yet just for sure
				if (t != null)
				{ // pass next steps, if there is no template; always should be a default template (tiles of the C1TileControl)
					// Enabled comes from the template. A bound selector makes any nonzero int
					// value mean enabled.
					switch (t.EnabledSelector)
					{
						case IntValueSelector.Unbound:
							return t.Enabled;

						case IntValueSelector.Default:
							return this.IntValue != 0;

						case IntValueSelector.IntValue1:
							return this.IntValue1 != 0;

						case IntValueSelector.IntValue2:
							return this.IntValue2 != 0;

						case IntValueSelector.IntValue3:
							return this.IntValue3 != 0;

						case IntValueSelector.IntValue4:
							return this.IntValue4 != 0;

						case IntValueSelector.IntValue5:
							return this.IntValue5 != 0;
					}
				}

				// Reached only without a template, or with a selector value not listed.
				return false; // no template, shouldn't ever happen
			}
		}

		#endregion

		#endregion

		#region Accessibility

		#region AccessibleDefaultActionDescription

		/// <summary>
		///  The default action description to present to the user.
		/// </summary>
		/// <returns>A <see cref="String"/> that describes the default action to present to accessiblity clients. The default is an empty string ("").</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string AccessibleDefaultActionDescription
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.AccessibleDefaultActionDescription, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.AccessibleDefaultActionDescription != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.AccessibleDefaultActionDescription);
					}
					else
					{
						_properties[TileProperty.AccessibleDefaultActionDescription] = value;
					}
				}
			}
		}

		internal void SetInitAccessibleDefaultActionDescription(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.AccessibleDefaultActionDescription] = value; }
		}

		#endregion

		#region AccessibleDescription

		/// <summary>
		/// The description that will be reported to accessibility client applications.
		/// </summary>
		/// <returns>A <see cref="String"/> that describes the tile's contents to accessibility aids. The default is an empty string ("").</returns>
		/// <remarks>
		/// If the <see cref="C1TileControl"/> itself is accessible, this property defines the description of the tile to be presented to 
		/// accessibility clients.
		/// </remarks>
		[C1Category("Accessibility")]
		[C1Description("Tile.AccessibleDescription", "The description that will be reported to accessibility clients.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string AccessibleDescription
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.AccessibleDescription, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.AccessibleDescription != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.AccessibleDescription);
					}
					else
					{
						_properties[TileProperty.AccessibleDescription] = value;
					}
				}
			}
		}

		internal void SetInitAccessibleDescription(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.AccessibleDescription] = value; }
		}

		#endregion

		#region AccessibleName

		/// <summary>
		/// The name that will be reported to accessibility client applications.
		/// </summary>
		/// <returns>A <see cref="String"/> that specifies the name of the tile to be presented to accessibility clients. The default is ("").</returns>
		/// <remarks>
		/// If the <see cref="C1TileControl"/> itself is accessible, this property defines the name of the tile
		/// that will be presented to the accessibility aids.
		/// </remarks>
		[C1Category("Accessibility")]
		[C1Description("Tile.AccessibleName", "The name that will be reported to accessibility clients.")]
		[DefaultValue("")]
		public string AccessibleName
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.AccessibleName, out value))
				{
					return (string)value;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (this.AccessibleName != value)
				{
					if (value.Length == 0)
					{
						_properties.Remove(TileProperty.AccessibleName);
					}
					else
					{
						_properties[TileProperty.AccessibleName] = value;
					}
				}
			}
		}

		internal void SetInitAccessibleName(string value)
		{
			if (value.Length > 0) { _properties[TileProperty.AccessibleName] = value; }
		}

		#endregion

		#region AccessibleRole

		/// <summary>
		/// The role that will be reported to accessibility client applications.
		/// </summary>
		/// <returns>An <see cref="AccessibleRole"/> enumeration value  that specifies the tile's role to be presented to 
		/// accessibility client applications. The default is <see cref="AccessibleRole.Default"/>.</returns>
		[C1Category("Accessibility")]
		[C1Description("Tile.AccessibleRole", "The role that will be reported to accessibility clients.")]
		[DefaultValue(AccessibleRole.Default)]
		public AccessibleRole AccessibleRole
		{
			get
			{
				object value;
				if (_properties.TryGetValue(TileProperty.AccessibleRole, out value))
				{
					return (AccessibleRole)value;
				}
				else
				{
					return AccessibleRole.Default;
				}
			}
			set
			{
				if (this.AccessibleRole != value)
				{
					if (value == AccessibleRole.Default)
					{
						_properties.Remove(TileProperty.AccessibleRole);
					}
					else
					{
						_properties[TileProperty.AccessibleRole] = value;
					}
				}
			}
		}

		internal void SetInitAccessibleRole(AccessibleRole value)
		{
			if (value != AccessibleRole.Default) { _properties[TileProperty.AccessibleRole] = value; }
		}

		#endregion

		#endregion

		#endregion

		#endregion

		#region ctor & dispose

		/// <summary>
		/// Initializes a new instance of the <see cref="Tile"/> class.
		/// </summary>
		public Tile()
		{
			// Defaults: slides shown, visible, and a slide-show state to be worked out on the
			// first render.
			SetFlags(FLAG_ShowSlides, true);
			SetFlags(FLAG_PendingState, true);
			SetFlags(FLAG_Visible, true);
		}

		/// <summary>
		/// Releases the resources used by the <see cref="Tile"/>.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Stops the slide show and frees the bitmaps before the tile leaves its group.
				this.ToPendingSlideShow();
				this.DisposeBitmap();

				if (_group != null)
				{
					TileCollection tiles = _group.Tiles;

					// Remove is skipped for an empty collection, which may already have been
					// cleared by the group.
					if (tiles.Count > 0)
					{
						tiles.Remove(this);
					}

					_group = null;
				}
			}

			base.Dispose(disposing);

			// Set after base disposal, so RaiseClick and RaiseCheckedChanged ignore the tile from
			// now on.
			SetFlags(FLAG_Disposed, true);
		}

		#endregion

		#region serialization

		internal void Load(XmlNode node)
		{
			string s = XmlUtil.Read(node, "templateIndex", string.Empty);
			// Resets the template first. The template is restored only from a valid index into the
			// control's templates.
			this.Template = null;

			int templateIndex;
			if (s.Length > 0 && int.TryParse(s, out templateIndex))
			{
				C1TileControl tileControl = this.TileControl;

				if (tileControl != null && templateIndex >= 0 && templateIndex < tileControl.Templates.Count)
				{
					this.Template = tileControl.Templates[templateIndex];
				}
			}

			this.LeftCell = XmlUtil.Read(node, "leftCell", 1);
			this.TopCell = XmlUtil.Read(node, "topCell", 1);
			this.HorizontalSize = XmlUtil.Read(node, "horizontalSize", 1);
			this.VerticalSize = XmlUtil.Read(node, "verticalSize", 1);
			this.ShowSlides = XmlUtil.Read(node, "showSlides", true);
			this.Visible = XmlUtil.Read(node, "visible", true);
			// Uses the public setter, so loading a checked tile raises CheckedChanged and clears
			// the other checked tiles.
			this.Checked = XmlUtil.Read(node, "checked", false);
			this.Text = XmlUtil.Read(node, "text", string.Empty);
			this.ToolTipText = XmlUtil.Read(node, "toolTipText", string.Empty);
			this.AccessibleDescription = XmlUtil.Read(node, "accessibleDescription", string.Empty);
			this.AccessibleName = XmlUtil.Read(node, "accessibleName", string.Empty);

			s = XmlUtil.Read(node, "accessibleRole", string.Empty);
			if (s.Length > 0)
			{
				// Enum.Parse throws on a name it does not know.
				this.AccessibleRole = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), s);
			}
			else
			{
				this.AccessibleRole = AccessibleRole.Default;
			}

			s = XmlUtil.Read(node, "backColor", string.Empty);
			if (s.Length > 0) { this.BackColor = Util.ParseColor(s); } else { this.ResetBackColor(); }

			s = XmlUtil.Read(node, "foreColor", string.Empty);
			if (s.Length > 0) { this.ForeColor = Util.ParseColor(s); } else { this.ResetForeColor(); }

			// ImageIndex is loaded before ImageKey. A non-empty key then clears the index,
			// matching the setter rule.
			this.ImageIndex = XmlUtil.Read(node, "imageIndex", -1);
			this.ImageKey = XmlUtil.Read(node, "imageKey", string.Empty);

			s = XmlUtil.Read(node, "symbol", string.Empty);
			if (s.Length > 0)
			{
				this.Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), s);
			}
			else
			{
				this.Symbol = TileSymbol.Power;
			}

			this.IntValue = XmlUtil.Read(node, "intValue", 0);

			s = XmlUtil.Read(node, "backColor1", string.Empty);
			if (s.Length > 0) { this.BackColor1 = Util.ParseColor(s); } else { this.ResetBackColor1(); }

			s = XmlUtil.Read(node, "backColor2", string.Empty);
			if (s.Length > 0) { this.BackColor2 = Util.ParseColor(s); } else { this.ResetBackColor2(); }

			s = XmlUtil.Read(node, "backColor3", string.Empty);
			if (s.Length > 0) { this.BackColor3 = Util.ParseColor(s); } else { this.ResetBackColor3(); }

			s = XmlUtil.Read(node, "backColor4", string.Empty);
			if (s.Length > 0) { this.BackColor4 = Util.ParseColor(s); } else { this.ResetBackColor4(); }

			s = XmlUtil.Read(node, "backColor5", string.Empty);
			if (s.Length > 0) { this.BackColor5 = Util.ParseColor(s); } else { this.ResetBackColor5(); }

			s = XmlUtil.Read(node, "foreColor1", string.Empty);
			if (s.Length > 0) { this.ForeColor1 = Util.ParseColor(s); } else { this.ResetForeColor1(); }

			s = XmlUtil.Read(node, "foreColor2", string.Empty);
			if (s.Length > 0) { this.ForeColor2 = Util.ParseColor(s); } else { this.ResetForeColor2(); }

			s = XmlUtil.Read(node, "foreColor3", string.Empty);
			if (s.Length > 0) { this.ForeColor3 = Util.ParseColor(s); } else { this.ResetForeColor3(); }

			s = XmlUtil.Read(node, "foreColor4", string.Empty);
			if (s.Length > 0) { this.ForeColor4 = Util.ParseColor(s); } else { this.ResetForeColor4(); }

			s = XmlUtil.Read(node, "foreColor5", string.Empty);
			if (s.Length > 0) { this.ForeColor5 = Util.ParseColor(s); } else { this.ResetForeColor5(); }

			this.Text1 = XmlUtil.Read(node, "text1", string.Empty);
			this.Text2 = XmlUtil.Read(node, "text2", string.Empty);
			this.Text3 = XmlUtil.Read(node, "text3", string.Empty);
			this.Text4 = XmlUtil.Read(node, "text4", string.Empty);
			this.Text5 = XmlUtil.Read(node, "text5", string.Empty);
			this.Text6 = XmlUtil.Read(node, "text6", string.Empty);
			this.Text7 = XmlUtil.Read(node, "text7", string.Empty);
			this.Text8 = XmlUtil.Read(node, "text8", string.Empty);
			this.Text9 = XmlUtil.Read(node, "text9", string.Empty);

			this.IntValue1 = XmlUtil.Read(node, "intValue1", 0);
			this.IntValue2 = XmlUtil.Read(node, "intValue2", 0);
			this.IntValue3 = XmlUtil.Read(node, "intValue3", 0);
			this.IntValue4 = XmlUtil.Read(node, "intValue4", 0);
			this.IntValue5 = XmlUtil.Read(node, "intValue5", 0);

			this.Image = XmlUtil.ReadImage(node, "image");
			this.Image1 = XmlUtil.ReadImage(node, "image1");
			this.Image2 = XmlUtil.ReadImage(node, "image2");
			this.Image3 = XmlUtil.ReadImage(node, "image3");
			this.Image4 = XmlUtil.ReadImage(node, "image4");
			this.Image5 = XmlUtil.ReadImage(node, "image5");
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// Writes the site name when sited, so a reloaded designer tile keeps its component
			// name.
			XmlUtil.Write(writer, "name", this.Name, string.Empty);

			if (this.Template != null)
			{
				C1TileControl tileControl = this.TileControl;

				if (tileControl != null)
				{
					int templateIndex = tileControl.Templates.IndexOf(this.Template);

					// A template that is not in the control's collection is not saved, and the
					// tile loads back with the default template.
					if (templateIndex >= 0)
					{
						writer.WriteAttributeString("templateIndex", templateIndex.ToString(CultureInfo.InvariantCulture));
					}
				}
			}

			XmlUtil.Write(writer, "leftCell", this.LeftCell, 1);
			XmlUtil.Write(writer, "topCell", this.TopCell, 1);
			XmlUtil.Write(writer, "horizontalSize", this.HorizontalSize, 1);
			XmlUtil.Write(writer, "verticalSize", this.VerticalSize, 1);
			XmlUtil.Write(writer, "showSlides", this.ShowSlides, true);
			XmlUtil.Write(writer, "visible", this.Visible, true);
			XmlUtil.Write(writer, "checked", this.Checked, false);
			XmlUtil.Write(writer, "text", this.Text, string.Empty);
			XmlUtil.Write(writer, "toolTipText", this.ToolTipText, string.Empty);
			XmlUtil.Write(writer, "accessibleDescription", this.AccessibleDescription, string.Empty);
			XmlUtil.Write(writer, "accessibleName", this.AccessibleName, string.Empty);

			// Attributes equal to their defaults are left out, and Load fills in the same
			// defaults.
			if (this.AccessibleRole != AccessibleRole.Default)
			{
				writer.WriteAttributeString("accessibleRole", this.AccessibleRole.ToString());
			}

			if (ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", Util.FormatColor(this.BackColor));
			}

			if (ShouldSerializeForeColor())
			{
				writer.WriteAttributeString("foreColor", Util.FormatColor(this.ForeColor));
			}

			XmlUtil.Write(writer, "imageIndex", this.ImageIndex, -1);
			XmlUtil.Write(writer, "imageKey", this.ImageKey, string.Empty);

			if (this.Symbol != TileSymbol.Power)
			{
				writer.WriteAttributeString("symbol", this.Symbol.ToString());
			}

			XmlUtil.Write(writer, "intValue", this.IntValue, 0);

			if (ShouldSerializeBackColor1())
			{
				writer.WriteAttributeString("backColor1", Util.FormatColor(this.BackColor1));
			}

			if (ShouldSerializeBackColor2())
			{
				writer.WriteAttributeString("backColor2", Util.FormatColor(this.BackColor2));
			}

			if (ShouldSerializeBackColor3())
			{
				writer.WriteAttributeString("backColor3", Util.FormatColor(this.BackColor3));
			}

			if (ShouldSerializeBackColor4())
			{
				writer.WriteAttributeString("backColor4", Util.FormatColor(this.BackColor4));
			}

			if (ShouldSerializeBackColor5())
			{
				writer.WriteAttributeString("backColor5", Util.FormatColor(this.BackColor5));
			}

			if (ShouldSerializeForeColor1())
			{
				writer.WriteAttributeString("foreColor1", Util.FormatColor(this.ForeColor1));
			}

			if (ShouldSerializeForeColor2())
			{
				writer.WriteAttributeString("foreColor2", Util.FormatColor(this.ForeColor2));
			}

			if (ShouldSerializeForeColor3())
			{
				writer.WriteAttributeString("foreColor3", Util.FormatColor(this.ForeColor3));
			}

			if (ShouldSerializeForeColor4())
			{
				writer.WriteAttributeString("foreColor4", Util.FormatColor(this.ForeColor4));
			}

			if (ShouldSerializeForeColor5())
			{
				writer.WriteAttributeString("foreColor5", Util.FormatColor(this.ForeColor5));
			}

			XmlUtil.Write(writer, "text1", this.Text1, string.Empty);
			XmlUtil.Write(writer, "text2", this.Text2, string.Empty);
			XmlUtil.Write(writer, "text3", this.Text3, string.Empty);
			XmlUtil.Write(writer, "text4", this.Text4, string.Empty);
			XmlUtil.Write(writer, "text5", this.Text5, string.Empty);
			XmlUtil.Write(writer, "text6", this.Text6, string.Empty);
			XmlUtil.Write(writer, "text7", this.Text7, string.Empty);
			XmlUtil.Write(writer, "text8", this.Text8, string.Empty);
			XmlUtil.Write(writer, "text9", this.Text9, string.Empty);

			XmlUtil.Write(writer, "intValue1", this.IntValue1, 0);
			XmlUtil.Write(writer, "intValue2", this.IntValue2, 0);
			XmlUtil.Write(writer, "intValue3", this.IntValue3, 0);
			XmlUtil.Write(writer, "intValue4", this.IntValue4, 0);
			XmlUtil.Write(writer, "intValue5", this.IntValue5, 0);

			XmlUtil.WriteImage(writer, "image", this.Image);
			XmlUtil.WriteImage(writer, "image1", this.Image1);
			XmlUtil.WriteImage(writer, "image2", this.Image2);
			XmlUtil.WriteImage(writer, "image3", this.Image3);
			XmlUtil.WriteImage(writer, "image4", this.Image4);
			XmlUtil.WriteImage(writer, "image5", this.Image5);

			writer.WriteEndElement();
		}

		#endregion

		#region events

		#region Paint

		#region protected virtual void OnPaint(PaintEventArgs e)

		/// <summary>
		/// Raises the <see cref="Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <para>To draw onto the <see cref="Tile"/> using this event, call the <see cref="Graphics"/> properties and methods presented through
		/// the <see cref="PaintEventArgs"/> object passed to the event handler as the <paramref name="e"/> parameter.
		/// The coordinates are based off the upper left corner of the tile.
		/// </para>
		/// <para>
		/// <note type="note">To raise the <see cref="Paint"/> event in the derived class, use the code below:
		/// <code language="cs">
		/// base.OnPaint(e);
		/// </code>
		/// <code language="other">
		/// MyBase.OnPaint(e)
		/// </code>
		/// This will raise the event for all attached event handlers.
		/// </note>
		/// </para>
		/// </remarks>
#pragma warning disable 1591 // WinForms naming convention violation
		protected virtual void OnPaint(PaintEventArgs e)
		{
#pragma warning restore 1591
			if (Paint != null)
			{
				Paint(this, e);
			}
		}

		#endregion
		#region public event PaintEventHandler Paint

		/// <summary>
		/// Occurs when the <see cref="Tile"/> is redrawing, after painting the <see cref="Tile"/> template.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Tile.Paint", "Occurs when the tile is redrawing, after painting the tile's template.")]
		public event PaintEventHandler Paint;
		#endregion

		#endregion

		#region Click

		#region protected virtual void OnClick(EventArgs e)

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <note type="note">To raise the <see cref="Click"/> event in the derived class, use the code below:
		/// <code language="cs">
		/// base.OnClick(e);
		/// </code>
		/// <code language="other">
		/// MyBase.OnClick(e)
		/// </code>
		/// This will raise the event for all attached event handlers.
		/// </note>
		/// </remarks>
#pragma warning disable 1591 // WinForms naming convention violation
		protected virtual void OnClick(EventArgs e)
		{
#pragma warning restore 1591
			if (Click != null)
			{
				Click(this, e);
			}
		}

		internal void RaiseClick()
		{
			if (!this.IsDisposed)
			{
				OnClick(EventArgs.Empty);

				if (_group != null)
				{
					C1TileControl tileControl = _group.TileControl;
					if (tileControl != null)
					{
						tileControl.RaiseTileClicked(this);
					}
				}
			}
		}

		#endregion

		#region public event EventHandler Click

		/// <summary>
		/// Occurs when the <see cref="Tile"/> is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("Tile.Click", "Occurs when the tile is clicked.")]
		public event EventHandler Click;
		#endregion

		#endregion

		#region CheckedChanged

		#region protected virtual void OnCheckedChanged(EventArgs e)

		/// <summary>
		/// Raises the <see cref="CheckedChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <note type="note">To raise the <see cref="CheckedChanged"/> event in the derived class, use the code below:
		/// <code language="cs">
		/// base.OnCheckedChanged(e);
		/// </code>
		/// <code language="other">
		/// MyBase.OnCheckedChanged(e)
		/// </code>
		/// This will raise the event for all attached event handlers.
		/// </note>
		/// </remarks>
#pragma warning disable 1591 // WinForms naming convention violation
		protected virtual void OnCheckedChanged(EventArgs e)
		{
#pragma warning restore 1591
			if (CheckedChanged != null)
			{
				CheckedChanged(this, e);
			}
		}

		internal void RaiseCheckedChanged()
		{
			// Disposed tiles raise no check events.
			if (!this.IsDisposed)
			{
				C1TileControl tileControl = this.TileControl;

				// ClearCheckedTiles runs before the event, so handlers see the control's final
				// checked set.
				if (this.Visible && tileControl != null)
				{
					tileControl.ClearCheckedTiles();
				}

				OnCheckedChanged(EventArgs.Empty);

				if (tileControl != null)
				{
					if (this.Checked)
					{
						tileControl.RaiseTileChecked(this);
					}
					else
					{
						tileControl.RaiseTileUnchecked(this);
					}
				}
			}
		}

		#endregion

		#region public event EventHandler CheckedChanged

		/// <summary>
		/// Occurs when the <see cref="Tile"/> is checked or unchecked.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("Tile.CheckedChanged", "Occurs when the tile is checked or unchecked.")]
		public event EventHandler CheckedChanged;
		#endregion

		#endregion

		#endregion

		#region methods

		#region public methods

		#region void PerformClick()

		/// <summary>
		/// Generates a <see cref="Tile.Click"/> event for the <see cref="Tile"/>, which simulates a click by a user.
		/// </summary>
		public void PerformClick()
		{
			// A simulated click needs the tile, its group and the control all visible, and the
			// tile and control enabled.
			if (this.Visible && this.Enabled
				&& _group != null && _group.Visible)
			{
				C1TileControl tileControl = _group.TileControl;
				if (tileControl != null && tileControl.Visible && tileControl.Enabled)
				{
					RaiseClick();
				}
			}
		}

		#endregion

		#region void Invalidate()

		/// <summary>
		/// Causes a repaint of the <see cref="Tile"/> when its next rendered.
		/// </summary>
		public void Invalidate()
		{
			// ClearBitmap returns true only if the bitmap was valid. A tile already waiting for a
			// redraw does not repeat the group invalidation.
			if (this.Visible && this.ClearBitmap())
			{ // tile is visible and its bitmap was valid
				// The cached slide bitmaps hold rendered content that is now stale, but the array
				// is kept for the running show.
				this.ClearSlideBmps(false);

				// Before the first layout pass, _x, _y, _w and _h do not yet hold a real position,
				// so the group is not invalidated.
				if (_group != null && this.LayoutPassed)
				{ // group might be temporarily null e.g. while performing a tile “move” drag&drop operation
					C1TileControl tileControl = _group.TileControl;

					if (tileControl != null)
					{ // tileControl might be temporarily null e.g. while performing a tile “move” drag&drop operation
						if (tileControl.Horizontal)
						{
							// Position along the scroll axis. The group is repainted only when
							// some part of the tile, from pos to pos plus its width, overlaps 0 to
							// the viewport width.
							int pos = _group.X + _x + tileControl.ScrollOffset;

							if (pos <= tileControl.ViewportWidth)
							{
								pos += _w;

								if (pos >= 0)
								{
									_group.Invalidate();
								}
							}
						}
						else
						{
							int pos = _group.Y + _y + tileControl.ScrollOffset;

							if (pos <= tileControl.ViewportHeight)
							{
								pos += _h;

								if (pos >= 0)
								{
									_group.Invalidate();
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region GetBackColor()

		/// <summary>
		/// Retrieves the value of the <see cref="BackColor"/> property of the <see cref="Tile"/>
		/// with any applicable value from the <see cref="C1TileControl"/>, as well as the current state of the tile, taken into account.
		/// </summary>
		/// <returns>Color.</returns>
		public Color GetBackColor()
		{
			Color color = this.BackColor;

			C1TileControl tileControl = this.TileControl;

			if (tileControl == null)
			{
				if (color.IsEmpty)
				{ // way too weird, but means nothing was explicitly specified anywhere
					color = Theme.DefaultTileBackColor;
				}
			}
			else
			{
				bool check = this.Checked;

				// During a pending check change, colors follow the state the tile is about to
				// take.
				if (this.CheckedChanging)
				{
					check = !check; // reversed
				}

				// Check colors apply only when the control has a check back color. A hot checked
				// color needs both the hot back color and the hot check back color.
				if (check && !tileControl.CheckBackColor.IsEmpty)
				{
					if (this.Hovering && !tileControl.HotBackColor.IsEmpty
						&& !tileControl.HotCheckBackColor.IsEmpty)
					{
						color = tileControl.HotCheckBackColor;
					}
					else
					{
						color = tileControl.CheckBackColor;
					}
				}
				else if (this.Hovering && !tileControl.HotBackColor.IsEmpty)
				{
					color = tileControl.HotBackColor;
				}
				else if (color.IsEmpty)
				{
					color = tileControl.TileBackColor;
				}
			}

			return color;
		}

		#endregion

		#region GetForeColor()

		/// <summary>
		/// Retrieves the value of the <see cref="ForeColor"/> property of the <see cref="Tile"/> with any
		/// applicable value from the <see cref="C1TileControl"/>, as well as the current state of the tile, taken into account.
		/// </summary>
		public Color GetForeColor()
		{
			Color color = this.ForeColor;

			C1TileControl tileControl = this.TileControl;

			if (tileControl == null)
			{
				if (color.IsEmpty)
				{ // way too weird again, but means nothing was explicitly specified anywhere
					color = Theme.DefaultTileForeColor;
				}
			}
			else
			{
				bool check = this.Checked;

				if (this.CheckedChanging)
				{
					check = !check; // reversed
				}

				// Foreground follows the same rules as GetBackColor: the checked branch is chosen
				// by the check back color, and hot variants need the hot back color.
				if (check && !tileControl.CheckBackColor.IsEmpty)
				{
					if (this.Hovering && !tileControl.HotBackColor.IsEmpty
						&& !tileControl.HotCheckForeColor.IsEmpty)
					{
						color = tileControl.HotCheckForeColor;
					}
					else if (!tileControl.CheckForeColor.IsEmpty)
					{
						color = tileControl.CheckForeColor;
					}
					else if (color.IsEmpty)
					{
						color = tileControl.TileForeColor;
					}
				}
				else if (this.Hovering && !tileControl.HotBackColor.IsEmpty
					&& !tileControl.HotForeColor.IsEmpty)
				{
					color = tileControl.HotForeColor;
				}
				else if (color.IsEmpty)
				{
					color = tileControl.TileForeColor;
				}
			}

			return color;
		}

		#endregion

		#region GetImage()

		/// <summary>
		/// Retrieves the <see cref="Image"/> of the <see cref="Tile"/> with any
		/// applicable image from the <see cref="C1TileControl"/>, taken into account.
		/// </summary>
		public Image GetImage()
		{
			// get tile image

			Image image = null;
			int imgIndex = this.ImageIndex;
			string imgKey = this.ImageKey;

			if (imgIndex >= 0 || imgKey.Length != 0)
			{
				ImageList imageList = null;
				C1TileControl tileControl = this.TileControl;

				if (tileControl != null)
				{
					imageList = tileControl.ImageList;
				}

				if (imageList != null)
				{
					// A key wins over an index. They are kept mutually exclusive by their setters,
					// but data loaded with both would resolve to the key.
					if (imgKey.Length != 0)
					{
						image = imageList.Images[imgKey];
					}
					else if (imgIndex >= 0 && imgIndex < imageList.Images.Count)
					{
						image = imageList.Images[imgIndex];
					}
				}
			}

			// The image list has priority. Image is used only when the list gives nothing.
			if (image == null)
			{ // try for Image upon invalid image index or when not set at all
				image = this.Image;
			}

			return image;
		}

		#endregion
		#endregion

		#region internal methods

		internal bool SetDesignerSelected(bool value, bool sizable)
		{
			// Both flags are always updated. The result tells the caller whether to repaint.
			bool updd = SetFlags(FLAG_DesignerSelected, value);
			bool upsz = SetFlags(FLAG_DesignerSizable, sizable);

			return updd || upsz;
		}

		internal Bitmap GetBitmap(Int64 tick)
		{
			if (this.InTransition)
			{
				this.ClearBitmap();

				// During a transition the tick is pushed far into the future, so CreateBitmap
				// always sees it as past NextTick and keeps blending slides. Adding 10^10 ticks is
				// about 1000 seconds.
				tick += 10000000000L;
			}

			if (!this.ValidBitmap)
			{
				this.CreateBitmap(this.TileControl, tick);
			}

			// Resets the slide-show state after the bitmap is built, so the next CreateBitmap
			// restarts the slide show through the PendingState branch.
			this.ToPendingSlideShow();
			return _bmp;
		}

		internal void Draw(Graphics g, C1TileControl tc, Int64 tick)
		{
			if (this.Moving)
			{
				return;
			}

			Padding p = tc.Padding;
			int w = _w, h = _h;
			int x = _group.X + _x;
			int y = _group.Y + _y;
			bool mirror = tc.Rtl;

			// An unchecked tile that is offset by a check delta shows the waiting mark, or the
			// shrinking mark while its check is changing. The mark is drawn outside the tile
			// bitmap, in control coordinates.
			if (_checkDelta != 0 && !this.Checked
				&& tc.AllowChecking)
			{ // checked mark's Y offset != 0, tile not checked, checking allowed, so waiting or shrinking mark is shown
				lock (Theme.LockObj)
				{
					Image checkMark = this.CheckedChanging ? tc.GetCheckMarkImage()
						: tc.GetCheckWaitingImage();

					int cw = Util.Scale(checkMark.Width);
					int ch = Util.Scale(checkMark.Height);
					int m = Util.Scale(4); // margin
					int cx = p.Left + x + w - cw - m;
					int cy = p.Top + y + m;

					if (tc.Horizontal)
					{
						cx += tc.ScrollOffset;
					}
					else
					{
						cy += tc.ScrollOffset;
					}

					if (mirror)
					{
						cx = tc.MirrorX(cx, cw);
					}

					g.DrawImage(checkMark, cx, cy, cw, ch);
				}
			}

			// The control-wide moving delta takes priority over this tile's own influence delta.
			// Either one enlarges the drawn rectangle by d on every side.
			int d = tc.MovingDelta;
			if (d == 0)
			{
				d = _infDelta;
			}

			if (d != 0)
			{ // moving/influenced, expand rectangle
				d = Util.Scale(d);
				x -= d;
				y -= d;
				w += d + d;
				h += d + d;

				// A negative delta can shrink the rectangle to nothing. Then nothing is drawn.
				if (w <= 0 || h <= 0)
				{
					return;
				}
			}

			// check whether within client area
			if (tc.Horizontal)
			{
				x += tc.ScrollOffset;
				y += _checkDelta;

				if (x > tc.ViewportWidth || x + w < 0)
				{
					return;
				}
			}
			else
			{
				y += tc.ScrollOffset;
				x += _checkDelta;

				if (y > tc.ViewportHeight || y + h < 0)
				{
					return;
				}
			}

			if (!this.ValidBitmap)
			{
				this.CreateBitmap(tc, tick);

				// CreateBitmap leaves _bmp null when no template is available.
				if (_bmp == null)
				{
					return;
				}
			}

			x += p.Left;
			y += p.Top;

			#region RTL
			if (mirror)
			{
				// In RTL layout the left and right padding swap, so the clip below uses mirrored
				// margins.
				int tmp = p.Left;
				p.Left = p.Right;
				p.Right = tmp;

				x = tc.MirrorX(x, w);
			}
			#endregion

			// Adornment rectangle, 2 scaled pixels larger than the tile on each side, so hover,
			// focus and selection borders surround the tile.
			int o = Util.Scale(2); // offset
			Rectangle r = new Rectangle(x - o, y - o, w + o + o, h + o + o);

			Rectangle clip = tc.ClientRectangle;
			clip.X += p.Left;
			clip.Y += p.Top;
			clip.Width -= p.Horizontal;
			clip.Height -= p.Vertical;

			// A scaled, enlarged image cannot be cropped pixel for pixel, so it is drawn whole.
			if (d != 0)
			{ // moving or influenced: do simple drawing without clipping
				g.DrawImage(_bmp, new Rectangle(x, y, w, h),
					new Rectangle(0, 0, _w, _h), GraphicsUnit.Pixel);
			}
			else
			{ // simulate clipping
				int srcX = 0, srcY = 0;

				// Manual clipping: any part of the tile outside the padded client area is cut from
				// both the destination and the source rectangle. For example, a tile 10 px left of
				// the clip starts drawing at source X 10.
				if (x < clip.X)
				{
					int dx = clip.X - x;
					srcX += dx;
					x += dx;
					w -= dx;
				}

				if (x + w > clip.Right)
				{
					w = clip.Right - x;
				}

				if (y < clip.Y)
				{
					int dy = clip.Y - y;
					srcY += dy;
					y += dy;
					h -= dy;
				}

				if (y + h > clip.Bottom)
				{
					h = clip.Bottom - y;
				}

				if (w > 0 && h > 0)
				{
					g.DrawImage(_bmp, x, y, new Rectangle(srcX, srcY, w, h),
						GraphicsUnit.Pixel);
				}
			}

			if (this.Hovering)
			{
				// Without a hot back color, hovering is shown by a thick border instead.
				if (tc.HotBackColor.IsEmpty)
				{
					Util.DrawThickRect(g, r, tc.HotBorderColor, Util.Scale(4));
				}
			}

			if (this.Focused)
			{
				Util.DrawThickRect(g, new Rectangle(r.X + o/2, r.Y + o/2, r.Width - o, r.Height - o),
					tc.FocusedBorderColor, Util.Scale(2));
			}

			if (this.DesignerSelected)
			{
				Util.DrawSelectionRect(g, r, Theme.DesignSelectedColor1, Theme.DesignSelectedColor2);

				if (this.DesignerSizable)
				{
					Util.DrawResizingAdornment(g, r);

					Rectangle resizingRect = tc.ResizingRect;

					if (resizingRect.Width > 0 && resizingRect.Height > 0)
					{
						p = tc.Padding;
						resizingRect.X += _group.X + p.Left;
						resizingRect.Y += _group.Y + p.Top;

						if (tc.Horizontal)
						{
							resizingRect.X += tc.ScrollOffset;
						}
						else
						{
							resizingRect.Y += tc.ScrollOffset;
						}

						// Grows the dashed resizing outline by a pixel or two around the cell
						// rectangle, offset into control coordinates like the tile.
						resizingRect.X -= 2;
						resizingRect.Y -= 2;
						resizingRect.Width += 3;
						resizingRect.Height += 3;

						if (mirror)
						{
							resizingRect.X = tc.MirrorX(resizingRect.X, resizingRect.Width);
						}

						Pen pen = new Pen(Theme.ResizingRectColor);
						pen.DashStyle = DashStyle.Dash;
						g.DrawRectangle(pen, resizingRect);
						pen.Dispose();
					}
				}
				else
				{
					Util.DrawSelectionAdornment(g, r);
				}
			}
			else if (this.DesignerHot)
			{
				Util.DrawHotRect(g, r, Theme.DesignHotTileColor1, Theme.DesignHotTileColor2);
			}
		}

		void UpdateNextTick(C1TileControl tc, Slide slide, Int64 tick)
		{
			int ms = slide.AdvanceSlideAfter; // milliseconds

			ms += tc.GetRandomDelta(slide.AdvanceVariance);

			// Converts milliseconds to ticks at 10000 per ms, so 3000 ms gives 30,000,000 ticks
			// after the current tick. A random delta that would make the delay negative is clamped
			// to zero.
			this.NextTick = 10000L * Math.Max(0, ms) + tick;
		}

		void CreateBitmap(C1TileControl tc, Int64 tick)
		{
			Template template = this.GetTemplate();

			if (template == null)
			{
				return;
			}

			int numSlides = template.Slides.Count;

			// PendingState is set when construction, template, visibility or slide settings
			// change. The slide show is set up only on the first bitmap build after such a change.
			if (this.PendingState)
			{
				this.PendingState = false;

				if (numSlides > 0 && this.ShowSlides)
				{
					// The slide count may have shrunk since the last show, so an out-of-range
					// index restarts from the first slide.
					if (_slideIndex >= numSlides)
					{
						_slideIndex = 0;
					}

					this.InSlideShow = true;
					Slide slide = template.Slides[_slideIndex];

					UpdateNextTick(tc, slide, tick);

					// Registers the tile with the control so it is redrawn as slides advance.
					// ToPendingSlideShow removes it again.
					tc.AddTransition(this);
				}
			}

			#region Slide Show State

			// first we assume tile isn't showing slides
			double weight = 0d;
			SlideTransition tr = SlideTransition.None;
			int s2 = _slideIndex;
			Bitmap[] slideBitmaps = _slideBmps;

			if (this.InSlideShow)
			{
				if (slideBitmaps == null)
				{
					// The slide cache is sized to the slide count when the show starts.
					// ToPendingSlideShow releases it, so a new count gets a new array.
					_slideBmps = slideBitmaps = new Bitmap[numSlides];
				}

				// NextTick is the tick at which the current slide should give way to the next one.
				// Once it passes, the code renders the next slide and blends the two until the
				// transition duration runs out.
				if (tick > this.NextTick)
				{	// switch slides
					s2++;

					if (s2 == numSlides)
					{
						s2 = 0;
					}

					// create new bitmap for s2 slide
					Slide slide2 = template.Slides[s2];

					if (slideBitmaps[s2] == null)
					{
						Bitmap bmp = new Bitmap(_w, _h, PixelFormat.Format32bppPArgb);

						using (Graphics g2 = Graphics.FromImage(bmp))
						{
							template.RenderSlide(g2, this, slide2);
						}

						slideBitmaps[s2] = bmp;
					}

					// calculate weight of the second bitmap
					tr = slide2.Transition;

					if (tr != SlideTransition.None)
					{
						int tdur = slide2.TransitionDuration;
						// Transition position in milliseconds: ticks are 100 ns, so 10000 ticks
						// make 1 ms. For example, 2,500,000 ticks after NextTick gives tpos 250.
						int tpos = (int)((tick - this.NextTick) / 10000L); // transition ‘position' in ms
						double accel = slide2.TransitionAcceleration;

						// A transition that has run its full duration, or one with no usable
						// acceleration, is treated as finished at once.
						if (tpos < tdur && accel > 0.0001)
						{
							double norm = (double)tpos / (double)tdur; // 0..1
							// Eased weight of the incoming slide, from 0 at the start to 1 at the
							// end. With accel 1 it is linear, so norm 0.25 gives weight 0.25.
							// Larger accel values bend the curve, and the 0.0001 floor keeps
							// 1/accel finite.
							weight = 1 - Math.Pow(1 - Math.Pow(norm, accel), 1 / accel);

							this.InTransition = true;
						}
						else
						{
							tr = SlideTransition.None;
						}
					}

					if (tr == SlideTransition.None)
					{ // transition finished

						// get rid of the prior slide if there are more than two
						if (numSlides > 2)
						{
							Bitmap bmp = slideBitmaps[_slideIndex];

							if (bmp != null)
							{
								slideBitmaps[_slideIndex] = null;
								bmp.Dispose();
							}
						}

						_slideIndex = s2;

						UpdateNextTick(tc, slide2, tick);

						this.InTransition = false;
					}
				}

				// Covers the first frame of a show and a cache cleared by Invalidate. The current
				// slide must exist before RenderBitmap1 or RenderBitmap2 uses it.
				if (slideBitmaps[_slideIndex] == null)
				{
					Bitmap slBmp = new Bitmap(_w, _h, PixelFormat.Format32bppPArgb);

					using (Graphics g2 = Graphics.FromImage(slBmp))
					{
						template.RenderSlide(g2, this, template.Slides[_slideIndex]);
					}

					slideBitmaps[_slideIndex] = slBmp;
				}
			}
			#endregion

			if (_bmp != null)
			{
				// The cached bitmap is reused only while the tile size is unchanged, so a resize
				// gets a new bitmap of the right dimensions.
				if (_bmpWidth != _w || _bmpHeight != _h)
				{
					_bmp.Dispose();
					_bmp = null;
				}
			}

			if (_bmp == null)
			{
				_bmp = new Bitmap(_w, _h, PixelFormat.Format32bppPArgb);
				_bmpWidth = _w;
				_bmpHeight = _h;
			}

			// Marked valid before rendering. Setting properties from inside a Paint handler calls
			// Invalidate, which clears the flag again and forces another render.
			this.ValidBitmap = true;

			using (Graphics g2 = Graphics.FromImage(_bmp))
			{
				if (!this.InSlideShow)
				{ // no slides; simple case
					template.RenderBitmap0(g2, this);
				}
				else if (!this.InTransition)
				{ // no transition; simple case
					template.RenderBitmap1(g2, this, slideBitmaps[_slideIndex]);
				}
				else
				{ // in transition; most complex case
					template.RenderBitmap2(g2, this, slideBitmaps[_slideIndex], slideBitmaps[s2], tr,
						weight);
				}

				PaintEventArgs pe = new PaintEventArgs(g2, new Rectangle(0, 0, _w, _h));

				this.OnPaint(pe);

				// checked/unchecked *tile* adornments
				bool hasCheckBack = !tc.CheckBackColor.IsEmpty;
				bool check = this.Checked;

				// While CheckedChanging is set, the tile is drawn in the state it is about to
				// take, so the adornments match the pending check.
				if (this.CheckedChanging)
				{
					check = !check; // reversed
				}

				// If a check back color is set, the checked state shows through that color and the
				// thin border stays. Otherwise a checked tile gets the thick border instead.
				if (hasCheckBack || !check)
				{ // custom checked back color or unchecked, show the border
					Pen pen = new Pen(tc.TileBorderColor);
					g2.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
					pen.Dispose();
				}

				if (check)
				{ // checked, show mark and decoration
					if (!hasCheckBack)
					{ // no custom checked back color, show the checked border
						int m = Util.Scale(4);
						Pen pen = new Pen(tc.CheckBorderColor, m);
						g2.DrawRectangle(pen, m/2, m/2, this.Width - m, this.Height - m);
						pen.Dispose();
					}

					if (!this.CheckedChanging)
					{ // not waiting or shrinking, show itself
							// The shared check images are used under Theme.LockObj. Draw takes the
							// same lock for the same images.
							lock (Theme.LockObj)
							{
								bool mirror = tc.Rtl;

								if (!hasCheckBack)
								{ // no custom checked back color, show the corner decoration
									Image corner = tc.GetCheckCornerImage();
									int cw = Util.Scale(corner.Width);
									int ch = Util.Scale(corner.Height);

									if (!mirror)
									{
										g2.DrawImage(corner, this.Width - cw, 0, cw, ch);
									}
									else
									{
										g2.DrawImage(corner, 0, 0, cw, ch);
									}
								}

								Image mark = tc.GetCheckMarkImage();
								int mw = Util.Scale(mark.Width);
								int mh = Util.Scale(mark.Height);
								int m = Util.Scale(4);

								if (!mirror)
								{
									g2.DrawImage(mark, this.Width - mw - m, m, mw, mh);
								}
								else
								{
									g2.DrawImage(mark, m, m, mw, mh);
								}
							}
					}
				}
			}
		}

		internal bool ClearBitmap()
		{
			if (this.ValidBitmap)
			{
				this.ValidBitmap = false;
				return true;
			}
			else
			{
				return false;
			}
		}

		internal void DisposeBitmap()
		{
			if (_bmp != null)
			{
				this.ValidBitmap = false;
				_bmp.Dispose();
				_bmp = null;
			}
		}

		/// <summary>
		/// Drops the reference without disposing it, so whoever took the bitmap now owns it.
		/// </summary>
		internal void DetachBitmap()
		{
			this.ValidBitmap = false;
			_bmp = null;
		}

		/// <summary>
		/// Always sets PendingState, even when no show is running, so the next build re-evaluates
		/// slides.
		/// </summary>
		internal void ToPendingSlideShow()
		{
			if (this.InSlideShow)
			{
				this.InSlideShow = false;
				this.InTransition = false;
				// The array itself is released because the slide count may differ when the show
				// restarts.
				this.ClearSlideBmps(true);

				C1TileControl tileControl = this.TileControl;
				if (tileControl != null)
				{
					tileControl.RemoveTransition(this);
				}
			}

			this.PendingState = true;
		}

		internal void ClearSlideBmps(bool releaseArray)
		{
			Bitmap[] slideBitmaps = _slideBmps;

			if (slideBitmaps != null)
			{
				for (int i = 0; i < slideBitmaps.Length; i++)
				{
					Bitmap bmp = slideBitmaps[i];

					if (bmp != null)
					{
						slideBitmaps[i] = null;
						bmp.Dispose();
					}
				}

				if (releaseArray)
				{
					_slideBmps = null;
				}
			}
		}

		internal void SetGroup(Group group)
		{
			_group = group;
		}

		/// <summary>
		/// A new size makes every cached bitmap stale and forces a relayout of the group.
		/// </summary>
		internal void SetDirtySize()
		{
			if (this.Visible)
			{
				this.ClearSlideBmps(false);
				this.ClearBitmap();

				if (_group != null)
				{
					_group.SetDirty(true, false);
				}
			}
		}

		internal void SetDirtyLocation()
		{
			if (this.Visible && _group != null)
			{
				C1TileControl tileControl = _group.TileControl;

				// With automatic layout, cell positions do not affect placement, so no relayout is
				// needed.
				if (tileControl != null && !tileControl.AutomaticLayout)
				{
					_group.SetDirty(true, false);
				}
			}
		}

		internal void SetLocation(int x, int y)
		{
			_x = x;
			_y = y;

			// Marks the tile as positioned, which lets Invalidate compute its visibility.
			this.LayoutPassed = true;
		}

		internal void SetSize(int w, int h)
		{
			_w = w;
			_h = h;
		}

		internal ResizingDirection GetResizingDirection(Point pt)
		{
			C1TileControl tileControl = _group.TileControl;
			// Padding is mirrored for RTL before the hit test.
			Padding p = Util.AdjustRtl(tileControl.Padding, tileControl.Rtl);
			Rectangle r = tileControl.ClientRectangle;
			r.X += p.Left;
			r.Y += p.Top;
			r.Width -= p.Horizontal;
			r.Height -= p.Vertical;

			if (r.Contains(pt))
			{
				pt.X -= p.Left;
				pt.Y -= p.Top;

				int w = _w;
				int h = _h;
				int x = _group.X + _x;
				int y = _group.Y + _y;
				if (tileControl.Horizontal) { x += tileControl.ScrollOffset; } else { y += tileControl.ScrollOffset; }
				if (tileControl.Rtl) { x = tileControl.MirrorViewportX(x, w); }

				// Hit area around the tile: grown by 4 and shifted by 5, so the 7-pixel handle
				// boxes sit centered on the tile edges.
				w += 4;
				h += 4;
				x -= 5;
				y -= 5;

				// Resize handles are offered only with manual layout. With automatic layout only
				// moving is possible.
				if (!tileControl.AutomaticLayout)
				{
					int hw = w / 2;
					int hh = h / 2;


					r = new Rectangle(x, y, 7, 7);
					if (r.Contains(pt))
					{
						return ResizingDirection.TopLeft;
					}

					r.X = x + hw;
					if (r.Contains(pt))
					{
						return ResizingDirection.TopUp;
					}

					r.X = x + w;
					if (r.Contains(pt))
					{
						return ResizingDirection.TopRight;
					}

					r.X = x;
					r.Y = y + hh;
					if (r.Contains(pt))
					{
						return ResizingDirection.MiddleLeft;
					}

					r.X = x + w;
					if (r.Contains(pt))
					{
						return ResizingDirection.MiddleRight;
					}

					r.X = x;
					r.Y = y + h;
					if (r.Contains(pt))
					{
						return ResizingDirection.BottomLeft;
					}

					r.X = x + hw;
					if (r.Contains(pt))
					{
						return ResizingDirection.BottomDown;
					}

					r.X = x + w;
					if (r.Contains(pt))
					{
						return ResizingDirection.BottomRight;
					}
				}

				// Returns to the tile's own rectangle: x + 5 with width w - 4 gives back the
				// original position and width, for the move hit test.
				r.X = x + 5;
				r.Y = y + 5;
				r.Width = w - 4;
				r.Height = h - 4;

				if (r.Contains(pt))
				{
					return ResizingDirection.Moving;
				}
			}

			return ResizingDirection.None;
		}

		internal Template GetTemplate()
		{
			Template template = _template;

			if (template == null)
			{ // use default template of the tile control
				C1TileControl tileControl = this.TileControl;

				// Falls back to the control's default template. A disposed control gives no
				// template.
				if (tileControl != null && !tileControl.IsDisposed)
				{
					template = tileControl.DefaultTemplate;
				}
			}
			else if (template.IsDisposed)
			{
				template = null; // wrong template
			}

			return template;
		}

		#endregion

		#endregion

		#region browsable attributes

		#region Behavior

		#region Location

		#region "Location & Size"

		#region Location property

		#region LeftCell

		/// <summary>
		/// Specifies the ordinal number of the tile's left cell.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 1.</returns>
		/// <remarks>
		/// This property cannot hold values less than 1.
		/// </remarks>
		/// <seealso cref="TopCell"/>
		/// <seealso cref="HorizontalSize"/>
		[C1Category("Layout")]
		[C1Description("Tile.LeftCell", "Specifies the ordinal number of the tile's left cell.")]
		[DefaultValue(1)]
		public int LeftCell
		{
			get
			{
				return _leftCell;
			}
			set
			{
				// ConstraintGE is called only for a value out of range.
				if (value < 1)
				{
					Util.ConstraintGE("LeftCell", value, 1);
				}

				if (_leftCell != value)
				{
					_leftCell = value;
					this.SetDirtyLocation();
				}
			}
		}

		/// <summary>
		/// Load-time setters store only values in range, without side effects or validation errors.
		/// </summary>
		internal void SetInitLeftCell(int value)
		{
			if (value >= 1) { _leftCell = value; }
		}

		#endregion

		#region TopCell

		/// <summary>
		/// Specifies the ordinal number of the tile's top cell.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 1.</returns>
		/// <remarks>
		/// This property cannot hold values less than 1.
		/// </remarks>
		/// <seealso cref="LeftCell"/>
		/// <seealso cref="VerticalSize"/>
		[C1Category("Layout")]
		[C1Description("Tile.TopCell", "Specifies the ordinal number of the tile's top cell.")]
		[DefaultValue(1)]
		public int TopCell
		{
			get
			{
				return _topCell;
			}
			set
			{
				if (value < 1)
				{
					Util.ConstraintGE("TopCell", value, 1);
				}

				if (_topCell != value)
				{
					_topCell = value;
					this.SetDirtyLocation();
				}
			}
		}

		internal void SetInitTopCell(int value)
		{
			if (value >= 1) { _topCell = value; }
		}

		#endregion
		#endregion

		#region Size property

		#region HorizontalSize

		/// <summary>
		/// Specifies the width of the tile, in cells.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 1.</returns>
		/// <remarks>
		/// This property can hold values from 1 to 1000.
		/// </remarks>
		/// <seealso cref="LeftCell"/>
		/// <seealso cref="VerticalSize"/>
		[C1Category("Layout")]
		[C1Description("Tile.HorizontalSize", "Specifies the width of the tile, in cells.")]
		[DefaultValue(1)]
		public int HorizontalSize
		{
			get
			{
				return _horizontalSize;
			}
			set
			{
				if (value < 1)
				{
					Util.ConstraintGE("HorizontalSize", value, 1);
				}

				// Sizes are limited to 1 to 1000 cells.
				if (value > 1000)
				{
					Util.ConstraintLE("HorizontalSize", value, 1000);
				}

				if (_horizontalSize != value)
				{
					_horizontalSize = value;

					this.SetDirtySize();
				}
			}
		}

		internal void SetInitHorizontalSize(int value)
		{
			if (value >= 1 && value <= 1000) { _horizontalSize = value; }
		}

		#endregion

		#region VerticalSize

		/// <summary>
		/// Specifies the height of the tile, in cells.
		/// </summary>
		/// <returns>An <see cref="Int32"/> value. The default is 1.</returns>
		/// <remarks>
		/// This property can hold values from 1 to 1000.
		/// </remarks>
		/// <seealso cref="TopCell"/>
		/// <seealso cref="HorizontalSize"/>
		[C1Category("Layout")]
		[C1Description("Tile.VerticalSize", "Specifies the height of the tile, in cells.")]
		[DefaultValue(1)]
		public int VerticalSize
		{
			get
			{
				return _verticalSize;
			}
			set
			{
				if (value < 1)
				{
					Util.ConstraintGE("VerticalSize", value, 1);
				}

				if (value > 1000)
				{
					Util.ConstraintLE("VerticalSize", value, 1000);
				}

				if (_verticalSize != value)
				{
					_verticalSize = value;

					this.SetDirtySize();
				}
			}
		}

		internal void SetInitVerticalSize(int value)
		{
			if (value >= 1 && value <= 1000) { _verticalSize = value; }
		}

		#endregion
		#endregion

		#endregion

		#endregion

		#region Editor

		internal bool InCollectionEditor
		{
			get
			{
				return this.GetFlags(FLAG_InCollectionEditor);
			}
			set
			{
				this.SetFlags(FLAG_InCollectionEditor, value);
			}
		}

		#endregion

		#endregion

		#endregion

		#region internal properties

		internal bool Rtl
		{
			get
			{
				return _group == null ? false : _group.Rtl;
			}
		}

		bool ValidBitmap
		{
			get
			{
				return this.GetFlags(FLAG_ValidBitmap);
			}
			set
			{
				this.SetFlags(FLAG_ValidBitmap, value);
			}
		}

		internal bool DesignerHot
		{
			get
			{
				return GetFlags(FLAG_DesignerHot);
			}
			set
			{
				SetFlags(FLAG_DesignerHot, value);
			}
		}

		internal bool DesignerSelected
		{
			get
			{
				return GetFlags(FLAG_DesignerSelected);
			}
		}

		internal bool DesignerSizable
		{
			get
			{
				return GetFlags(FLAG_DesignerSizable);
			}
		}

		internal bool Hovering
		{
			get
			{
				return GetFlags(FLAG_Hovering);
			}
			set
			{
				SetFlags(FLAG_Hovering, value);
			}
		}

		internal bool Moving
		{
			get
			{
				return GetFlags(FLAG_Moving);
			}
			set
			{
				SetFlags(FLAG_Moving, value);
			}
		}

		internal bool Focused
		{
			get
			{
				return GetFlags(FLAG_Focused);
			}
			set
			{
				SetFlags(FLAG_Focused, value);
			}
		}

		internal bool CheckedChanging
		{
			get
			{
				return GetFlags(FLAG_CheckedChanging);
			}
			set
			{
				// A change in pending-check state changes colors and marks, so the tile is
				// repainted.
				if (this.SetFlags(FLAG_CheckedChanging, value))
				{
					this.Invalidate();
				}
			}
		}

		internal bool PendingState
		{
			get
			{
				return GetFlags(FLAG_PendingState);
			}
			set
			{
				SetFlags(FLAG_PendingState, value);
			}
		}

		internal bool InSlideShow
		{
			get
			{
				return GetFlags(FLAG_InSlideShow);
			}
			set
			{
				SetFlags(FLAG_InSlideShow, value);
			}
		}

		internal bool InTransition
		{
			get
			{
				return GetFlags(FLAG_InTransition);
			}
			set
			{
				SetFlags(FLAG_InTransition, value);
			}
		}

		internal int InfDelta
		{
			get
			{
				return _infDelta;
			}
			set
			{
				// Influence and check offsets are drawn outside the tile bitmap, so only the group
				// needs repainting, not the bitmap.
				if (_infDelta != value)
				{
					_infDelta = value;

					if (_group != null)
					{
						_group.Invalidate();
					}
				}
			}
		}

		internal int CheckDelta
		{
			get
			{
				return _checkDelta;
			}
			set
			{
				if (_checkDelta != value)
				{
					_checkDelta = value;

					if (_group != null)
					{
						_group.Invalidate();
					}
				}
			}
		}

		bool LayoutPassed
		{
			get
			{
				return GetFlags(FLAG_LayoutPassed);
			}
			set
			{
				SetFlags(FLAG_LayoutPassed, value);
			}
		}

		internal bool TextCutOff
		{
			get
			{
				return GetFlags(FLAG_TextCutOff);
			}
			set
			{
				SetFlags(FLAG_TextCutOff, value);
			}
		}

		#endregion
	}
}
