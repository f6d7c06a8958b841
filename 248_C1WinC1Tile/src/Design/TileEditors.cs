/*
 * Provides Windows Forms designer support for a tile control: a collection editor for tiles, type
 * converters for expandable objects and for group and template references, and a drop-down editor
 * for picking a tile symbol. The collection editor sets each tile's InCollectionEditor flag while
 * items are read or written, and clears it once the edit returns. The reference converters build
 * their pick lists from the tile control reached through the edited tile's group. The symbol
 * editor keeps one owner-drawn list box across edits, gives it the editor service before showing
 * the drop-down, and reads the chosen symbol back afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.C1Tile.Localization;
using C1.Win.Localization;
using SmartAssembly.Attributes;
using DesignStrings = C1.Win.C1Tile.Localization.DesignStrings;

namespace C1.Win.C1Tile.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TileCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Create a new Collection editor.
		/// </summary>
		/// <param name="type">Specifies the type to create the new editor</param>
		public TileCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Gets allowed new item types.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			// The editor's Add button can only create Tile items.
			return new Type[] { typeof(Tile) };
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The base call runs the whole dialog, so the flag is cleared only after editing ends,
			// and only when the result is a TileCollection.
			object retval = base.EditValue(context, provider, value);

			TileCollection tiles = retval as TileCollection;
			if(tiles != null)
			{
				foreach(Tile tile in tiles)
				{
					tile.InCollectionEditor = false;
				}
			}

			return retval;
		}

		protected override object[] GetItems(object editValue)
		{
			TileCollection tiles = editValue as TileCollection;
			if(tiles != null)
			{
				foreach(Tile tile in tiles)
				{
					// The flag is set before the base class reads the items, so every tile listed
					// in the dialog already carries it.
					tile.InCollectionEditor = true;
				}
			}

			return base.GetItems(editValue);
		}

		protected override object SetItems(object editValue, object[] value)
		{
			// Every element must be a Tile, because the cast throws InvalidCastException for any
			// other object.
			foreach(object o in value)
			{
				((Tile)o).InCollectionEditor = true;
			}

			return base.SetItems(editValue, value);
		}

		protected override object CreateInstance(Type itemType)
		{
			Tile newTile = (Tile)base.CreateInstance(itemType);

			if(newTile != null)
			{
				// When ExtractNumber returns a non-empty string such as "3", the text becomes the
				// TileX format filled with "3"; otherwise the fixed NewTile text is used.
				string tileNumber = ExtractNumber(newTile.Name);
				if(tileNumber.Length > 0)
				{
					newTile.Text = string.Format(DesignStrings.TileX, tileNumber);
				}
				else
				{
					newTile.Text = DesignStrings.NewTile;
				}
			}

			return newTile;
		}

		/// <summary>
		/// Gets a string that appears in the form window's list box.
		/// </summary>
		/// <param name="value">An item in the collection.</param>
		protected override string GetDisplayText(object value)
		{
			if(value != null)
			{
				Tile tile = (Tile)value;
				// For Name "tile1" and Text "Hello", the list shows "tile1 [Hello]"; a null item
				// falls through to the base text.
				return string.Format("{0} [{1}]", tile.Name, tile.Text);
			}

			return base.GetDisplayText(value);
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			// Refusing strings stops the property grid from accepting typed text for the value, so
			// it can only be expanded and edited through its sub-properties.
			if(sourceType == typeof(string))
			{
				return false;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if(destinationType == null)
			{
				throw new System.ArgumentNullException("destinationType");
			}
			if(destinationType.Equals(typeof(string)))
			{
				if(value != null)
				{
					// Only the text after the last dot is kept: "A.B.Tile" gives "Tile", and a
					// nested type "A.B+Inner" gives "B+Inner". A null value falls through to the
					// base conversion.
					string typeName = value.GetType().ToString();
					int idx = typeName.LastIndexOf('.');
					if(idx != -1)
					{
						return typeName.Substring(idx + 1);
					}
					return typeName;
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class GroupRefConverter : ReferenceConverter
	{
		public GroupRefConverter()
			: base(typeof(Group))
		{
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true; //have to return true to allow GetProperties to show properties
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes); //use this other overload (not context, component) since it won't add a datasource property
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// A missing context or instance uses the base list. A non-Tile instance, or a tile
			// without a group or control, gets an empty list instead.
			if(context != null && context.Instance != null)
			{
				ArrayList list = new ArrayList();
				Tile t = context.Instance as Tile;
				if(t != null && t.Group != null)
				{
					C1TileControl tileControl = t.Group.TileControl;
					if(tileControl != null)
					{
						// Only the groups of the tile's own control are offered.
						list.AddRange(tileControl.Groups);
					}
				}
				return new TypeConverter.StandardValuesCollection(list);
			}
			return base.GetStandardValues(context);
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class TemplateRefConverter : ReferenceConverter
	{
		/// <summary>
		/// This is read once, when the type is initialised, so the text stays in whatever culture
		/// was active at that moment.
		/// </summary>
		private static readonly string DefaultTemplateText = DesignStrings.DefaultItem;

		public TemplateRefConverter()
			: base(typeof(Template))
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// This is the reverse of ConvertTo: the displayed default text, ignoring surrounding
			// spaces, maps back to a null template.
			if(value is string && ((string)value).Trim() == DefaultTemplateText)
			{
				return null;
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(value == null && destinationType == typeof(string))
			{
				return DefaultTemplateText;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true; //have to return true to allow GetProperties to show properties
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes); //use this other overload (not context, component) since it won't add a datasource property
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null)
			{
				ArrayList templates = new ArrayList();

				//the first item is a null item which lets the user clear the template assignment
				templates.Add(null);

				// Templates are taken only from the control that owns the tile's group, after the
				// leading null entry.
				Tile t = context.Instance as Tile;
				if(t != null && t.Group != null)
				{
					C1TileControl tileControl = t.Group.TileControl;
					if(tileControl != null)
					{
						templates.AddRange(tileControl.Templates);
					}
				}
				return new TypeConverter.StandardValuesCollection(templates);
			}
			return base.GetStandardValues(context);
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class SymbolEditor : UITypeEditor, IDisposable
	{
		private OwnerDrawnListBox _listBox = null;

		/// <summary>
		/// The sheet holds 24-pixel cells, 24 per row. For example, symbol value 50 gives column 2
		/// and row 2, so the source rectangle is (48, 48, 24, 24).
		/// </summary>
		private static Image GetSymbolImage(TileSymbol symbol, Color foreColor)
		{
			var idx = (int)symbol;
			var wd = 24;
			Bitmap bmpSymbol;

			// The shared sheet is read only while holding Theme.LockObj, and the cell is copied
			// into a new bitmap.
			lock (Theme.LockObj)
			{
				var symbols = Theme.GetSymbols24();

				var ix = idx % 24;
				var iy = idx / 24;

				bmpSymbol = new Bitmap(wd, wd, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(bmpSymbol))
				{
					g.DrawImage(symbols, new Rectangle(0, 0, wd, wd), ix * wd, iy * wd, wd, wd, GraphicsUnit.Pixel);
				}
			}

			// Recolouring is applied to the private copy, outside the lock.
			Util.BlackToTransparent(bmpSymbol, foreColor, wd, wd);

			return bmpSymbol;
		}

		public void Dispose()
		{
			if(_listBox != null)
			{
				_listBox.Dispose();
				_listBox = null;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// With no editor service the value is returned unchanged.
			if(edSvc == null)
			{
				return value;
			}

			// The list is built once and reused. Enum.GetValues yields the symbols in ascending
			// numeric order, and OnVisibleChanged selects by index, so each symbol's value must
			// equal its position.
			if(_listBox == null)
			{
				_listBox = new OwnerDrawnListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.IntegralHeight = true;

				_listBox.DrawMode = DrawMode.OwnerDrawFixed;
				_listBox.ItemHeight = 28;

				Array vals = Enum.GetValues(typeof(TileSymbol));
				foreach(object o in vals)
				{
					_listBox.Items.Add(o);
				}
			}

			// The size is reset on every edit. A height of 224 gives eight rows of 28 pixels,
			// which IntegralHeight keeps whole.
			_listBox.Width = 160;
			_listBox.Height = 224;
			// A value that is not a TileSymbol, such as null, starts the list at symbol 0.
			_listBox.LastSelectedSymbol = (TileSymbol)((value is TileSymbol) ? (TileSymbol)value : 0);
			_listBox.EditorService = edSvc;

			// This blocks until the list box calls CloseDropDown. Escape leaves LastSelectedSymbol
			// untouched, so the original symbol is returned.
			edSvc.DropDownControl(_listBox);

			value = _listBox.LastSelectedSymbol;
			// Clearing the service here stops a reused list from closing a drop-down that is no
			// longer open.
			_listBox.EditorService = null;

			// For a designer action list the control is disposed after each use, and the next edit
			// builds a new one.
			if(ctx.Instance is DesignerActionList)
			{
				_listBox.Dispose();
				_listBox = null;
			}

			return value;
		}

		private class OwnerDrawnListBox : ListBox
		{
			private IWindowsFormsEditorService _editorService = null;
			private TileSymbol _lastSelectedSymbol;

			internal TileSymbol LastSelectedSymbol
			{
				get { return _lastSelectedSymbol; }
				set { _lastSelectedSymbol = value; }
			}

			internal IWindowsFormsEditorService EditorService
			{
				get { return _editorService; }
				set { _editorService = value; }
			}

			/// <summary>
			/// The last symbol changes only when the selection really is a TileSymbol, so an empty
			/// selection keeps the earlier value.
			/// </summary>
			private void UpdateSymbol()
			{
				var selectedItem = SelectedItem;

				if(selectedItem is TileSymbol)
				{
					_lastSelectedSymbol = (TileSymbol)selectedItem;
				}
			}

			protected override void OnVisibleChanged(EventArgs e)
			{
				base.OnVisibleChanged(e);

				if(Visible)
				{
					SelectedIndex = (int)_lastSelectedSymbol;
				}
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Enter and Ctrl+Enter commit the highlighted symbol. Escape closes without
				// committing.
				if(keyData == Keys.Return || keyData == (Keys.Control | Keys.Return))
				{
					UpdateSymbol();
					_editorService.CloseDropDown();

					return true;
				}
				else if(keyData == Keys.Escape)
				{
					_editorService.CloseDropDown();
					return true;
				}

				return base.ProcessDialogKey(keyData);
			}

			/// <summary>
			/// A click commits the symbol under the selection and closes the drop-down immediately.
			/// </summary>
			protected override void OnClick(EventArgs e)
			{
				UpdateSymbol();

				_editorService.CloseDropDown();
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				e.DrawBackground();

				// An index of -1, as with an empty list, gets only the background.
				if(e.Index >= 0 && e.Index < Items.Count)
				{
					Rectangle r = e.Bounds;
					TileSymbol symbol = (TileSymbol)Items[e.Index];

					string s = symbol.ToString();
					Color fore = e.ForeColor;
					Graphics gr = e.Graphics;

					using(Image i = GetSymbolImage(symbol, fore))
					{
						gr.DrawImage(i, r.X + 2, r.Y + 2, 24, 24);
					}

					// The text starts 32 pixels in: a 2-pixel margin, the 24-pixel image, then a
					// gap. An ItemHeight of 28 fits the image with 2 pixels above and below.
					r.Width -= 32;
					r.X += 32;

					TextRenderer.DrawText(gr, s, Font, r, fore, e.BackColor, TextFormatFlags.VerticalCenter);
				}
			}
		}
	}
}
