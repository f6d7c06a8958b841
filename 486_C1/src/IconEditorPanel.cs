/*
 * Builds the editing column of an icon picker: a bordered preview of the current icon and its key,
 * a button that creates a new icon of a chosen kind, and an embedded PropertyGrid. SetNewIconKind
 * sets the button caption and the kind to create. Clicking the button makes an icon sized to the
 * host view's IconSize; for a bitmap it first runs the standard Image editor. ShowIcon stores the
 * icon, rebuilds the preview and binds the grid to that same object, so edits made in the grid
 * change the shown icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using C1.Framework;

internal class IconEditorPanel : ColumnPanel, IDisposable
{
	#region fields

	private readonly PropertyGridHost _elemPG;
	private readonly ColumnPanel   _propPanel;
	private readonly TextElement   _elemKey;
	private readonly ButtonElement _elemButton;

	private IconElement _elemIcon;

	private readonly int   _bpHeight;
	private readonly int   _bpWidth;
	private          string _typeName;
	private          C1Icon _icon;

	#endregion fields

	#region constructor

	internal IconEditorPanel(IServiceProvider serviceProv)
	{
		// Base size of the property grid in logical pixels; it is scaled to device DPI when the
		// grid host is created below.
		_bpHeight = 550;
		_bpWidth  = 200;

		// initial this.Style
		this.Style = new Style()
		{
			HorizontalAlignment = Alignment.Center,
			Padding             = new Thickness() { Top = 0, Left = -1, Bottom = 0, Right = 5 }
		};

		// constructor _propPanel
		_propPanel = new ColumnPanel()
		{
			Style = new Style()
			{	Border              = 1,
				BorderColor         = Color.FromArgb(133, 145, 162),
				HorizontalAlignment = Alignment.Near,
				VerticalAlignment   = Alignment.Near,
				Padding             = 20,
				ChildSpacing        = new Size(0, 4)
			}
		};

		// constructor _hdrPanel
		_elemKey = new TextElement();

		RowPanel hdrPanel = new RowPanel()
		{
			Style = new Style()
			{ 
				Margins = new Thickness(5, 2),
				HorizontalAlignment = Alignment.Near
			}
		};

		// _propPanel starts empty; ShowIcon refills it with the preview icon and the key text on
		// every call.
		hdrPanel.Children.Add(_propPanel);
		this.Children.Add(hdrPanel);

		// constructor _ftrPanel
		RowPanel ftrPanel = new RowPanel()
		{
			Style = new Style()
			{
				HorizontalAlignment = Alignment.Near
			}
		};

		_elemButton = new ButtonElement()
		{
			Style = new Style()
			{
				Padding     = new Thickness(10, 4),
				Margins     = new Thickness(10, 4),
				BackColor   = Color.LightGray,

				Hot         = new Style()
				{
					Padding = new Thickness(10, 4),
					Margins = new Thickness(10, 4),
					BackColor = Color.DarkGray,
				},

				Pressed     = new Style()
				{
					Padding = new Thickness(10, 4),
					Margins = new Thickness(10, 4),
					BackColor = Color.Gray,
				},

			}
		};
		_elemButton.Click += OnIconClicked;
		ftrPanel.Children.Add(_elemButton);
		this.Children.Add(ftrPanel);

		// constructor _elemPG
		_elemPG = new PropertyGridHost(serviceProv)
		{
			Height = ScaleToDeviceDPI(_bpHeight),
			Width  = ScaleToDeviceDPI(_bpWidth)
		};
		this.Children.Add(_elemPG);
	}

	#endregion constructor

	#region IDisposable Members

	public void Dispose()
	{
		// Disposes styles for this panel, its children and its grandchildren only; deeper elements
		// are not visited. The hosted grid control is disposed last.
		this.Style?.Dispose();
		_propPanel.Style?.Dispose();
		_propPanel.Children.Clear();
		_elemKey.Style?.Dispose();

		if (this.HasChildren)
		{
			foreach (Element child1 in this.Children)
			{
				if (child1.HasChildren)
				{
					foreach (Element child2 in child1.Children)
					{
						child2.Style?.Dispose();
					}
				}
				child1.Style?.Dispose();
			}
		}

		_elemPG.Control.Dispose();
	}

	#endregion IDisposable Members

	#region event delegates

	private void OnIconClicked(object sender, EventArgs e)
	{
		// Requires the host control to be an IconSelectionView and its form an IconPickerDialog.
		// That dialog's Dialog form then serves as both context and service provider for the image
		// editor.
		IconSelectionView _parent = (IconSelectionView)this.HostControl;
		Form parentForm = (this.HostControl.FindForm() as IconPickerDialog).Dialog;
		C1Icon icon;

		// _typeName is the string given to SetNewIconKind. Anything other than the path or font
		// names, including null, yields a bitmap icon.
		switch (_typeName)
		{
			case "C1PathIcon":
				icon = new C1PathIcon();
				break;
			case "C1FontIcon":
				icon = new C1FontIcon();
				break;
			default:
				icon = new C1BitmapIcon();
				break;
		}
		icon.Size = _parent.IconSize;

		if (icon is C1BitmapIcon)
		{
			C1BitmapIcon bmpIcon = icon as C1BitmapIcon;
			// The image of the currently shown bitmap icon seeds the editor; it is null when there
			// is no current icon or it is not a bitmap.
			Image srcImage = (Icon as C1BitmapIcon)?.Source;

			// TopMost is turned off while the image editor runs and restored in finally, even if
			// editing throws.
			parentForm.TopMost = false;
			try
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(icon).Find("Source", false);
				UITypeEditor uiTypeEditor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
				if (uiTypeEditor != null)
				{
					// The form receives the Source descriptor so it can answer as the
					// ITypeDescriptorContext for this edit.
					if (parentForm is ComponentImageForm)
					{
						(parentForm as ComponentImageForm).PropertyDescriptor = propDesc;
					}

					if (parentForm is IPropertyDescriptorHolder)
					{
						(parentForm as IPropertyDescriptorHolder).PropertyDescriptor = propDesc;
					}

					Image image = uiTypeEditor.EditValue((ITypeDescriptorContext)parentForm, (IServiceProvider)parentForm, srcImage) as Image;
					// This is a reference comparison. Only a different Image object, including
					// null, counts as a change; otherwise the new icon is discarded and the
					// preview stays as it was.
					if (image != srcImage) // OK, image is changed.
					{
						bmpIcon.Source = image;

						// A picked image sets the icon size to the image's pixel size, overriding
						// IconSize. Key and ImageList are cleared so that only Source defines the
						// icon.
						if (image != null)
							bmpIcon.Size = image.Size;

						icon.Key = null;
						bmpIcon.ImageList = null;

						ShowIcon(bmpIcon);
					}
				}
			}
			finally
			{
				parentForm.TopMost = true;
			}
		}
		else
		{
			// Path and font icons are shown straight away, unedited, for the user to adjust in the
			// grid.
			ShowIcon(icon);
		}
	}

	#endregion event delegates

	#region internal - methods and properties

	internal void SetNewIconKind(string name, string type)
	{
		_elemButton.Text = string.Format(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.NewIcon, name);
		_typeName = type;
	}

	internal void ShowIcon(C1Icon icon)
	{
		// Each call rebuilds the preview from scratch. A null icon shows the shared none icon with
		// the localized None text and empties the grid.
		Icon = icon;

		if (icon == null)
		{
			_elemIcon = IconElement.CreateElement(IconSetView.NoneIcon);
			_elemKey.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.None;
			_elemPG.ClearSelection();
		}
		else
		{
			_elemIcon = IconElement.CreateElement(icon);
			_elemKey.Text = icon.Key;
			_elemPG.SelectIcon(icon);
		}

		_propPanel.Children.Clear();
		_propPanel.Children.Add(_elemIcon);
		_propPanel.Children.Add(_elemKey);
	}

	internal C1Icon Icon
	{
		get
		{
			return _icon;
		}

		private set
		{
			_icon = value;
		}
	}

	#endregion internal - methods and properties

	#region nested class PropertyGridHost

	class PropertyGridHost : ControlHostElement
	{
		private PropertyGrid _pg;

		internal PropertyGridHost(IServiceProvider serviceProv)
		{
			_pg = new PropertyGrid();
			_pg.HelpVisible = false;
			_pg.Site = new DesignSite(serviceProv, _pg);
			this.Control = _pg;
		}

		internal void SelectIcon(C1Icon icon)
		{
			_pg.SelectedObject = icon;
		}

		internal void ClearSelection()
		{
			_pg.SelectedObject = null;
		}
	}

	#endregion nested class PropertyGridHost
} // class IconEditorPanel
