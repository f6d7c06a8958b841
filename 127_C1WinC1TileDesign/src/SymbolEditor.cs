using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Tile.Design
{
   /// <summary>
   /// The editor for the <see cref="TileSymbol"/> type.
   /// </summary>
   public class SymbolEditor : UITypeEditor, IDisposable
   {
      private OwnerDrawnListBox _listBox;
      /// <summary>
      /// Used both as the number of icons per row in the sheet and as the icon size in pixels.
      /// </summary>
      private const int SymbolColumns = 24;
      private static readonly Image _symbols24;

      static SymbolEditor()
      {
         System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
         string[] resourceNames = assembly.GetManifestResourceNames();

         foreach (var item in resourceNames)
         {
            // If several resources match, the last one wins; if none matches, the field stays
            // null.
            if (item.EndsWith(".Symbols24.png"))
            {
               _symbols24 = new Bitmap(assembly.GetManifestResourceStream(item));
            }
         }

      }

      private class OwnerDrawnListBox : ListBox
      {
         private IWindowsFormsEditorService _editorService;
         private TileSymbol _lastSelectedSymbol;

         internal TileSymbol LastSelectedSymbol
         {
            get => _lastSelectedSymbol;
            set => _lastSelectedSymbol = value;
         }

         internal IWindowsFormsEditorService EditorService
         {
            get => _editorService;
            set => _editorService = value;
         }

         private void UpdateSymbol()
         {
            var val = SelectedItem;
            if (val is TileSymbol)
            {
               _lastSelectedSymbol = (TileSymbol)val;
            }
         }

         protected override void OnVisibleChanged(EventArgs e)
         {
            base.OnVisibleChanged(e);
            if (Visible)
            {
               // Assumes symbol values run 0..N-1, so each value equals its item index, because
               // items are added in Enum.GetValues order.
               SelectedIndex = (int)_lastSelectedSymbol;
            }
         }

         protected override bool ProcessDialogKey(Keys keyData)
         {
            // Enter, with or without Ctrl, commits the highlighted symbol. Escape closes without
            // updating, so EditValue returns the value it was given.
            if (keyData == Keys.Return || keyData == (Keys.Control | Keys.Return))
            {
               UpdateSymbol();
               _editorService.CloseDropDown();
               return true;
            }
            else if (keyData == Keys.Escape)
            {
               _editorService.CloseDropDown();
               return true;
            }
            return base.ProcessDialogKey(keyData);
         }

         protected override void OnClick(EventArgs e)
         {
            UpdateSymbol();
            _editorService.CloseDropDown();
         }

         protected override void OnDrawItem(DrawItemEventArgs e)
         {
            e.DrawBackground();

            var index = e.Index;
            // The index is -1 when there is nothing to draw.
            if (index >= 0 && index < Items.Count)
            {
               Rectangle r = e.Bounds;

               TileSymbol symbol = (TileSymbol)Items[index];
               string text = symbol.ToString();
               var foreColor = e.ForeColor;

               var graphics = e.Graphics;

               var img = GetSymbolImage(symbol, foreColor);
               // The icon is drawn 24 px square at a 2 px inset and the text starts 32 px in.
               // ItemHeight 28 leaves 2 px above and below.
               graphics.DrawImage(img, r.X + 2, r.Y + 2, SymbolColumns, SymbolColumns);
               // Each call builds a new bitmap, which the caller must dispose.
               img.Dispose();

               r.Width = r.Width - 32;
               r.X = r.X + 32;

               TextRenderer.DrawText(graphics, text, this.Font, r, foreColor, e.BackColor, TextFormatFlags.VerticalCenter);
            }
         }
      }

      private static void BlackToTransparent(Bitmap bitmap, Color color, int w, int h)
      {
         var l = w * h;
         var c = color.ToArgb() & 0x00FFFFFF;

         // Copying w*h ints from Scan0 assumes 32 bits per pixel and a stride of exactly w*4, as
         // with the 24x24 Format32bppArgb image from GetSymbolImage.
         var data = bitmap.LockBits(new Rectangle(0, 0, w, h), System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);

         var pixels = new int[l];
         System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, l);

         for (int i = 0; i < l; i++)
         {
            // The red byte becomes alpha and the RGB is replaced by the color. Black turns fully
            // transparent and white fully opaque; for example, 0xFF808080 with red gives
            // 0x80FF0000.
            var a = (uint)((pixels[i] & 0x00FF0000) << 8); // Get value from Red - and shift to Alpha
            pixels[i] = (int)a | c; // Apply color and Alpha

         }
         System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, l);

         bitmap.UnlockBits(data);
      }

      private static Image GetSymbolImage(TileSymbol symbol, Color foreColor)
      {
         var i = (int)symbol;
         var c = _symbols24;
         // For example, symbol 50 sits at column 2, row 2, which is source rectangle (48, 48, 24,
         // 24).
         var x = i % SymbolColumns;
         var y = i / SymbolColumns;
         int s; // size

         s = SymbolColumns;
         var image = new Bitmap(s, s, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
         using (var g = Graphics.FromImage(image))
         {
            g.DrawImage(c, new Rectangle(0, 0, s, s), x * s, y * s, s, s, GraphicsUnit.Pixel, null);
         }
         BlackToTransparent(image, foreColor, s, s);

         return image;
      }

      #region IDisposable

      /// <summary>
      /// Releases all resources used by the this editor.
      /// </summary>
      public void Dispose()
      {
         if (_listBox != null)
         {
            _listBox.Dispose();
            _listBox = null;
         }
      }

      #endregion IDisposable

      #region UITypeEditor

      /// <summary>
      /// Gets the editor style used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/> method.
      /// </summary>
      /// <param name="ctx">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
      /// <returns>
      /// <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.DropDown"/>, since this editor provides a drop-down control.
      /// </returns>
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
      {
         return UITypeEditorEditStyle.DropDown;
      }

      /// <summary>
      /// Edits the specified object's value using the editor style indicated by the <see cref="M:GetEditStyle"/> method.
      /// </summary>
      /// <param name="ctx">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
      /// <param name="provider">An <see cref="T:System.IServiceProvider"/> that this editor can use to obtain services.</param>
      /// <param name="value">The object to edit.</param>
      /// <returns>
      /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
      /// </returns>
      public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
      {
         IWindowsFormsEditorService edSvc =
             (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

         // Without the drop-down service the value is returned unchanged.
         if (edSvc == null)
            return value;

         // The list box is built once and reused; only size, selection and service are reset on
         // each edit.
         if (_listBox == null)
         {
            _listBox = new OwnerDrawnListBox();
            _listBox.BorderStyle = BorderStyle.None;
            _listBox.IntegralHeight = true;
            _listBox.DrawMode = DrawMode.OwnerDrawFixed;
            _listBox.ItemHeight = 28;

            foreach (var symbol in Enum.GetValues(typeof(TileSymbol)))
            {
               _listBox.Items.Add(symbol);
            }
         }

         _listBox.Width = 160;
         // 224 is eight rows of 28 px, and IntegralHeight keeps whole rows.
         _listBox.Height = 224;
         // A value that is not a TileSymbol starts at symbol 0.
         _listBox.LastSelectedSymbol = value is TileSymbol ? (TileSymbol)value : 0;
         _listBox.EditorService = edSvc;

         // Blocks until the list box calls CloseDropDown.
         edSvc.DropDownControl(_listBox);

         value = _listBox.LastSelectedSymbol;

         _listBox.EditorService = null;

         // When editing from a designer action list, the list box is disposed after use instead of
         // kept.
         if (ctx.Instance is System.ComponentModel.Design.DesignerActionList)
         {
            _listBox.Dispose();
            _listBox = null;
         }
         return value;
      }
      #endregion UITypeEditor
   }
}
