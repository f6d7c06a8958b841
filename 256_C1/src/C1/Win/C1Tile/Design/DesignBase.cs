namespace C1.Win.C1Tile.Design
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using C1.Win.C1Tile;
	using System.Collections;
	using System.Reflection;
	using System.Globalization;
	using System.Drawing;
	using System.Drawing.Design;

	using ActionList = System.ComponentModel.Design.DesignerActionList;
	using ActionItem = System.ComponentModel.Design.DesignerActionItem;
	using ActionTextItem = System.ComponentModel.Design.DesignerActionTextItem;
	using ActionMethodItem = System.ComponentModel.Design.DesignerActionMethodItem;
	using ActionItemCollection = System.ComponentModel.Design.DesignerActionItemCollection;
	using C1.Win.C1Tile.Localization;

	/// <summary>
	/// Collection item editor that does not allow to change item types.
	/// </summary>
	internal class MappingCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MappingCollectionEditor"/> class.
		/// </summary>
		/// <param name="type">Collection type.</param>
		public MappingCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Returns an array of collection item types.
		/// </summary>
		/// <returns></returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(PropertyMapping) };
		}

		/// <summary>
		/// Gets the display text for the collection item.
		/// </summary>
		/// <param name="value">Collection item.</param>
		/// <returns></returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				PropertyMapping pm = (PropertyMapping)value;
				// An empty DataField is shown as "*". A mapping with no data field and a
				// TileProperty of Text, for example, shows as "[*] -> [Text]".
				return string.Format("[{0}] -> [{1}]", pm.DataField.Length > 0 ? pm.DataField : "*", pm.TileProperty);
			}

			return base.GetDisplayText(value);
		}

		/// <summary>
		/// Returns a Boolean value indicating whether the collection items can be duplicated.
		/// </summary>
		/// <returns></returns>
		protected override bool SupportsItemDuplication()
		{
			return true;
		}
	}

	/// <summary>
	/// Collection item editor that does not allow to change item types.
	/// </summary>
	internal class TemplateCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateCollectionEditor"/> class.
		/// </summary>
		/// <param name="type">Collection type.</param>
		public TemplateCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Returns an array of collection item types.
		/// </summary>
		/// <returns></returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Template) };
		}

		protected override object CreateInstance(Type itemType)
		{
			Template template = (Template)base.CreateInstance(itemType);

			if (template != null)
			{
				// The default name that the base class gives the new template is mined for its
				// number. A name ending in 3, for example, gets the numbered TemplateX
				// description, and a name with no number gets the generic NewTemplate text.
				string num = ExtractNumber(template.Name);

				if (num.Length > 0)
					template.Description = string.Format(DesignStrings.TemplateX, num);
				else
					template.Description = DesignStrings.NewTemplate;
			}

			return template;
		}

		/// <summary>
		/// Gets the display text for the collection item.
		/// </summary>
		/// <param name="value">Collection item.</param>
		/// <returns></returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Template t = (Template)value;
				return string.Format("{0} [{1}]", t.Name, t.Description);
			}

			return base.GetDisplayText(value);
		}

		/// <summary>
		/// Returns a Boolean value indicating whether the collection items can be duplicated.
		/// </summary>
		/// <returns></returns>
		protected override bool SupportsItemDuplication()
		{
			return true;
		}
	}

	/// <summary>
	/// Collection item editor that does not allow to change item types.
	/// </summary>
	internal class TileCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TileCollectionEditor"/> class.
		/// </summary>
		/// <param name="type">Collection type.</param>
		public TileCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Returns an array of collection item types.
		/// </summary>
		/// <returns></returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Tile) };
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result = base.EditValue(context, provider, value);

			TileCollection tc = result as TileCollection;

			if (tc != null)
			{
				// Once the editor closes, the flag is cleared on every tile in the resulting
				// collection. This also clears it on tiles that only passed through SetItems.
				foreach (Tile t in tc)
					t.IsMoving = false;
			}

			return result;
		}

		protected override object[] GetItems(object editValue)
		{
			TileCollection tc = editValue as TileCollection;

			if (tc != null)
			{
				foreach (Tile t in tc)
					t.IsMoving = true;
			}

			return base.GetItems(editValue);
		}

		protected override object SetItems(object editValue, object[] value)
		{
			// Every item is cast to Tile, so a non-Tile item in the array throws an
			// InvalidCastException here.
			foreach (object item in value)
				((Tile)item).IsMoving = true;
			
			return base.SetItems(editValue, value);
		}

		protected override object CreateInstance(Type itemType)
		{
			Tile tile = (Tile)base.CreateInstance(itemType);

			if (tile != null)
			{
				// New tiles follow the same rule, so the tile text carries the number from the
				// tile's default name.
				string num = ExtractNumber(tile.Name);

				if (num.Length > 0)
					tile.Text = string.Format(DesignStrings.TileX, num);
				else
					tile.Text = DesignStrings.NewTile;
			}

			return tile;
		}

		/// <summary>
		/// Gets the display text for the collection item.
		/// </summary>
		/// <param name="value">Collection item.</param>
		/// <returns></returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Tile t = (Tile)value;
				return string.Format("{0} [{1}]", t.Name, t.Text);
			}

			return base.GetDisplayText(value);
		}
	}

	#region Type Converters
	internal class GenericExpandableConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Returns whether this converter can convert an object of one type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Text typed into the grid is never parsed back into an object. Only the expandable
			// sub-properties can be edited.
			if (sourceType == typeof(string)) return false;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext" />.</param>
		/// <param name="value">The object being converted.</param>
		/// <param name="culture">The culture into which <paramref name="value"/> is being converted.</param>
		/// <param name="destinationType">The object to which to convert the value.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType.Equals(typeof(string)) && (value != null))
			{
				// The value is shown by its short type name. For a type named A.B.Foo, the text
				// after the last dot is "Foo".
				string name = value.GetType().ToString();
				int index = name.LastIndexOf('.');

				if (index != -1)
					return name.Substring(index + 1);

				return name;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	internal class GroupRefConverter : ReferenceConverter
	{
		public GroupRefConverter()
			: base(typeof(Group))
		{
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes);
		}

		/// <summary>
		/// Gets a collection of standard values collection for the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext" /> that specifies the context.</param>
		/// <returns>Standard values for the specified context.</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The choices come only from the control that owns the tile's group. A tile with no
			// group, or a group with no control, is offered an empty list rather than every Group
			// in the container.
			if (context != null && context.Instance != null)
			{
				ArrayList list = new ArrayList();
				Tile tile = context.Instance as Tile;

				if (tile != null && tile.Group != null)
				{
					C1TileControl tileControl = tile.Group.TileControl;

					if (tileControl != null)
						list.AddRange((ICollection)tileControl.Groups);
				}

				return new TypeConverter.StandardValuesCollection((ICollection)list);
			}

			return base.GetStandardValues(context);
		}
	}

	internal class TemplateRefConverter : ReferenceConverter
	{
		/// <summary>
		/// The text is read once, when the type is first used, so it stays the same even if the UI
		/// culture changes later.
		/// </summary>
		private static readonly string DefaultTemplateText = DesignStrings.DefaultItem;

		public TemplateRefConverter()
			: base(typeof(Template))
		{
		}

		/// <summary>
		/// Converts the given object to the converter's native type.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext" />  that specifies the context.</param>
		/// <param name="culture">A <see cref="System.Globalization.CultureInfo" />  that is used to preserve context-specific information. </param>
		/// <param name="value">The object to convert.</param>
		/// <returns>The converted object.</returns>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// The DefaultItem text maps back to a null template, which matches how ConvertTo shows
			// null. Surrounding spaces are ignored.
			if (value is string && ((string)value).Trim() == DefaultTemplateText)
				return null;

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (value == null && destinationType == typeof(string))
				return DefaultTemplateText;

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes);
		}

		/// <summary>
		/// Gets a collection of standard values collection for the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext" /> that specifies the context.</param>
		/// <returns>Standard values for the specified context.</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				ArrayList list = new ArrayList();
				// The null entry comes first so the list can offer the default choice. ConvertTo
				// shows that null as the DefaultItem text.
				list.Add(null);
				Tile tile = context.Instance as Tile;

				if (tile != null && tile.Group != null)
				{
					C1TileControl tileControl = tile.Group.TileControl;

					if (tileControl != null)
						list.AddRange((ICollection)tileControl.Templates);
				}

				return new TypeConverter.StandardValuesCollection((ICollection)list);
			}

			return base.GetStandardValues(context);
		}
	}
	#endregion

	internal class SymbolEditor : UITypeEditor, IDisposable
	{
		private OwnerDrawnListBox _listBox;

		/// <summary>
		/// Cuts one 24x24 cell out of the shared symbol sheet, which holds 24 cells per row in enum
		/// order. Symbol 50, for example, gives column 50 % 24 = 2 and row 50 / 24 = 2, so the
		/// source rectangle starts at pixel (48, 48).
		/// </summary>
		private static Image GetSymbolImage(TileSymbol symbol, Color foreColor)
		{
			int index = (int)symbol;
			int size = 24;
			Bitmap bmp;

			// The shared sheet image is only read while this lock is held. The tint runs after the
			// lock is released because it touches only the private copy.
			lock (TileResources.imageLock)
			{
				Image symbols = TileResources.Symbols24();

				int x = index % 24;
				int y = index / 24;

				bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					// The copy keeps the cell's alpha in a 32bpp ARGB bitmap, so the tint can
					// recolor the symbol while its transparent edges stay intact.
					g.DrawImage(symbols, new Rectangle(0, 0, size, size), x * size, y * size, size, size, GraphicsUnit.Pixel);
				}
			}

			TileHelpers.TintBitmap(bmp, foreColor, size, size);
			return bmp;
		}

		#region IDisposable Members
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		public void Dispose()
		{
			if (_listBox != null)
			{
				_listBox.Dispose();
				_listBox = null;
			}
		}
		#endregion

		#region Base class overrides

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
				return value;

			if (_listBox == null)
			{
				_listBox = new OwnerDrawnListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.IntegralHeight = true;
				_listBox.DrawMode = DrawMode.OwnerDrawFixed;
				_listBox.ItemHeight = 28;

				foreach (object item in Enum.GetValues(typeof(TileSymbol)))
					_listBox.Items.Add(item);
			}

			_listBox.Width = 160;
			// This gives room for 12 rows of 18 pixels plus 8 pixels of padding. IntegralHeight
			// then rounds it to whole 28-pixel rows, and the items are drawn at that height.
			_listBox.Height = (12 * 18) + 8;
			// A value that is not a TileSymbol, such as null or a mixed selection, starts the list
			// on Generic.
			_listBox.LastSelectedSymbol = value is TileSymbol ? (TileSymbol)value : TileSymbol.Generic;
			_listBox.EditorService = editorService;

			editorService.DropDownControl(_listBox);

			value = _listBox.LastSelectedSymbol;
			// The service is cleared once the drop-down closes. A click or key that arrives after
			// that would hit a null service in OnClick or ProcessDialogKey.
			_listBox.EditorService = null;

			// A list opened from a smart-tag action list is thrown away after each use. The one
			// opened from the property grid is kept and reused for the next drop-down, and Dispose
			// releases it.
			if (ctx.Instance is ActionList)
			{
				_listBox.Dispose();
				_listBox = null;
			}

			return value;
		}
		#endregion

		private class OwnerDrawnListBox : ListBox
		{
			private IWindowsFormsEditorService _editorService;
			private TileSymbol _lastSelectedSymbol;

			#region Internal properties

			internal TileSymbol LastSelectedSymbol
			{
				get
				{
					return _lastSelectedSymbol;
				}
				set
				{
					_lastSelectedSymbol = value;
				}
			}

			internal IWindowsFormsEditorService EditorService
			{
				get
				{
					return _editorService;
				}
				set
				{
					_editorService = value;
				}
			}
			#endregion

			private void UpdateSymbol()
			{
				object item = this.SelectedItem;

				if (item is TileSymbol)
					_lastSelectedSymbol = (TileSymbol)item;
			}

			#region Base class overrides

			/// <summary>
			/// Raises the event.
			/// </summary>
			/// <param name="e"></param>
			protected override void OnVisibleChanged(EventArgs e)
			{
				base.OnVisibleChanged(e);
				if (this.Visible)
					this.SelectedIndex = (int)_lastSelectedSymbol;
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Enter and Ctrl+Enter commit the highlighted symbol. Any other key goes on to the
				// list's normal handling.
				if (keyData == Keys.Enter || keyData == (Keys.Control | Keys.Return))
				{
					UpdateSymbol();

					_editorService.CloseDropDown();
					return true;
				}
				else if (keyData == Keys.Escape)
				{
					// Escape closes the list without calling UpdateSymbol, so EditValue returns
					// the value the list was opened with.
					_editorService.CloseDropDown();
					return true;
				}

				return base.ProcessDialogKey(keyData);
			}

			/// <summary>
			/// Takes the clicked symbol and closes the drop-down.
			/// </summary>
			/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
			protected override void OnClick(EventArgs e)
			{
				this.UpdateSymbol();
				_editorService.CloseDropDown();
			}

			/// <summary>
			/// Draws the symbol image and name of an item.
			/// </summary>
			/// <param name="e">Event args.</param>
			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				e.DrawBackground();

				if (e.Index >= 0 && e.Index < this.Items.Count)
				{
					Rectangle bounds = e.Bounds;

					TileSymbol item = (TileSymbol)Items[e.Index];
						string name = item.ToString();
				
					Color foreColor = e.ForeColor;
			
					Graphics g = e.Graphics;
					Image symbolImage = SymbolEditor.GetSymbolImage(item, foreColor);
					g.DrawImage(symbolImage, bounds.X + 2, bounds.Y + 2, 24, 24);
					// Each draw makes a new tinted bitmap, so it is disposed right away rather
					// than cached. That keeps GDI handles from building up while the list scrolls.
					symbolImage.Dispose();

					bounds.Width -= 32;
					bounds.X += 32;

					TextRenderer.DrawText(g, name, this.Font, bounds, foreColor, e.BackColor, TextFormatFlags.VerticalCenter);
				}
			}

			#endregion
		}
	}
}
