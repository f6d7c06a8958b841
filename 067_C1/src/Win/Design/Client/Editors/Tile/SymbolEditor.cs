#pragma warning disable CA1416 // This call site is reachable on all platforms. 'SymbolEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Microsoft.DotNet.DesignTools.Client;
	using System.Drawing.Design;
	using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
	using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

	using ClientRequests = Design.Protocol.Endpoints.Tile;

	/// <summary>
	/// Displays a drop-down list for TileSymbol selection.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class SymbolEditor
		: UITypeEditor, IDisposable
	{
		private OwnerDrawnListBox? _listBox;

		private class OwnerDrawnListBox
			: ListBox
		{
			private IWindowsFormsEditorService? _editorService;
			/// <summary>
			/// Holds the chosen symbol across drop-down openings; it only changes when Enter or a
			/// click confirms a selection.
			/// </summary>
			private C1.Win.Tile.TileSymbol _lastSelectedSymbol;

			// client session
			internal DesignerSession? Session
			{
				get;
				set;
			}

			internal C1.Win.Tile.TileSymbol LastSelectedSymbol
			{
				get { return _lastSelectedSymbol; }
				set { _lastSelectedSymbol = value; }
			}

			internal IWindowsFormsEditorService? EditorService
			{
				get { return _editorService; }
				set { _editorService = value; }
			}

			// update the cached TileSymbol value
			private void UpdateSymbol()
			{
				object? selected = SelectedItem;
				if (selected is C1.Win.Tile.TileSymbol)
				{
					_lastSelectedSymbol = (C1.Win.Tile.TileSymbol)selected;
				}
			}

			// reset the selection when the drop-down box is opened
			protected override void OnVisibleChanged(EventArgs e)
			{
				base.OnVisibleChanged(e);
				// reset our selection depending on visibility
				if (Visible)
				{
					// The enum value is used as the list index, which holds only because the items
					// are added in Enum.GetValues order with no gaps starting at zero.
					SelectedIndex = (int)_lastSelectedSymbol;
				}
			}

			// update on ENTER or close on ESC
			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Enter is also accepted with a modifier key held, given here as its raw key code.
				if (keyData == Keys.Enter || (int)keyData == 131085)
				{
					UpdateSymbol();
					_editorService!.CloseDropDown();
					return true;
				}
				else if (keyData == Keys.Escape)
				{
					_editorService!.CloseDropDown();
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}

			// update and close when clicked
			protected override void OnClick(EventArgs e)
			{
				UpdateSymbol();
				_editorService!.CloseDropDown();
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				// draw background
				e.DrawBackground();

				// get items only
				if (e.Index >= 0 && e.Index < this.Items.Count)
				{
					// calculate text area
					var rcText = e.Bounds;

					// select our symbol
					var symbol = (C1.Win.Tile.TileSymbol)this.Items[e.Index]!;

					var foreColor = e.ForeColor;

					// get symbol text and image from host
					var symbolText = symbol.ToString();
					var image = GetSymbolImage(symbol, foreColor);

					// draw image
					var dc = e.Graphics;
					if (image != null)
					{
						// The 24x24 image with a 2-pixel inset fits the 28-pixel item height; the
						// text then starts 32 pixels in.
						dc.DrawImage(image, rcText.X + 2, rcText.Y + 2, 24, 24);
						// dispose local image
						image.Dispose();
					}

					// draw enum text
					rcText.Width -= 32;
					rcText.X += 32;
					var brush = foreColor;
					TextRenderer.DrawText(dc, symbolText, Font, rcText, brush, e.BackColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
				}
			}

			// get an image from the host
			private Image? GetSymbolImage(C1.Win.Tile.TileSymbol symbol, Color foreColor)
			{
				// Without a session, items are drawn with text only.
				if (Session == null)
				{
					return null;
				}

				// get the enum value
				var request = new ClientRequests.GetSymbolImageRequest((int)symbol, foreColor);

				// send request to host
				var response = Session.Client.SendRequest<ClientRequests.GetSymbolImageResponse>(request);

				// retrieve and disposition result image proxy
				var image = response.Image;
				return image?.ToProxy().GetAspect<ImageAspect>().AsImage();
			}
		}

		// dispose of the list box
		public void Dispose()
		{
			if (_listBox != null)
			{
				_listBox.Dispose();
				_listBox = null;
			}
		}

		// edit style is drop-down
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext? ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object? EditValue(ITypeDescriptorContext? ctx, IServiceProvider? provider, object? value)
		{
			// get editor service or default
			var editorService = (IWindowsFormsEditorService?)provider!.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
			{
				return value;
			}

			// get client session
			var session = ctx?.GetRequiredService<DesignerSession>();

			// create the list box
			if (_listBox == null)
			{
				_listBox = new OwnerDrawnListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.IntegralHeight = true;
				_listBox.DrawMode = DrawMode.OwnerDrawFixed;
				_listBox.ItemHeight = 28;
				_listBox.Session = session;

				// fill items from Enum
				foreach (var item in Enum.GetValues(typeof(C1.Win.Tile.TileSymbol)))
				{
					_listBox.Items.Add(item);
				}
			}

			// update dimensions
			_listBox.Width = 160;
			// Shows eight 28-pixel rows; with IntegralHeight the height stays a whole number of
			// rows.
			_listBox.Height = 28 * 8;

			// select the current value and bind to listbox
			var proxyToEnumValue = value?.ToEnumProxy();
			// A value that is not a TileSymbol enum proxy starts the list at the default symbol.
			_listBox.LastSelectedSymbol = proxyToEnumValue is not null && proxyToEnumValue.ToEnumProxy().Is(typeof(C1.Win.Tile.TileSymbol).FullName)
				? (C1.Win.Tile.TileSymbol)(int)value!.ToEnumProxy().Value
				: default(C1.Win.Tile.TileSymbol);
			_listBox.EditorService = editorService;

			// display the drop-down and wait...
			editorService.DropDownControl(_listBox);

			// update the selection
			value = (int)_listBox.LastSelectedSymbol;
			_listBox.EditorService = null;

			// if we're in a "live doc" panel then we need
			// to dispose disconnect this editor
			if (ctx?.Instance is DesignerActionList)
			{
				_listBox.Dispose();
				_listBox = null;
			}

			// return updated value
			return value;
		}
	}
}
