/*
 * Shows the selected icon in a bordered preview box, with its key text below it. Under the preview
 * are a button that creates a new icon and a hosted PropertyGrid that edits the selected icon.
 * SetSelectedType stores the caption and the type name that the button will use, so it has to run
 * before the button is clicked. UpdateIconElement is the only place that changes SelectedIcon. It
 * rebuilds the preview and points the grid at the icon, or shows a "none" placeholder and empties
 * the grid. Path and font icons go straight to UpdateIconElement, while bitmap icons first go
 * through the Image type editor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.Ribbon.Localization.DesignStrings;
using C1.Win.Ribbon.Design.Forms.InnerControls;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
	internal class DetailsPanel : ColumnPanel, IDisposable
	{
		#region Fields
		
		private readonly PropertGridElement	_propertGridElement;
		private readonly ColumnPanel	_iconPanel;
		private readonly TextElement	_iconName;
		private readonly ButtonElement	_newButton;
		private IconElement				_iconElement;
		/// <summary>
		/// Logical, unscaled sizes for the property grid; they are passed through ScaleToDeviceDPI
		/// when the grid is built.
		/// </summary>
		private readonly int			_startHeight;
		private readonly int			_startWidth;
		private string					_typeName;
		
		#endregion

		#region Construct/Dispose

		internal DetailsPanel(IServiceProvider provider) : base()
		{
			_startHeight = 550;
			_startWidth = 200;
			Style = new Style
			{
				HorizontalAlignment = Alignment.Center,
				Padding = new Thickness { Top = 0, Left = -1, Bottom = 0, Right = 5 },
			};

			// Bordered box whose children are replaced on every UpdateIconElement call, preview
			// first and name second.
			_iconPanel = new ColumnPanel
			{
				Style = new Style
				{
					Border = 1,
					BorderColor = Color.FromArgb(133, 145, 162),
					HorizontalAlignment = Alignment.Stretch,
					VerticalAlignment = Alignment.Stretch,
					Padding = 20,
					ChildSpacing = new Size(0, 4),
				},
			};

			// Not added to any container here; it enters the tree only when UpdateIconElement adds
			// it to _iconPanel.
			_iconName = new TextElement();

			RowPanel iconContainer = new RowPanel
			{
				Style = new Style
				{
					Margins = new Thickness(5, 2),
					HorizontalAlignment = Alignment.Stretch,
				}
			};
			iconContainer.Children.Add(_iconPanel);
			this.Children.Add(iconContainer);

			RowPanel buttonContainer = new RowPanel
			{
				Style = new Style
				{
					HorizontalAlignment = Alignment.Stretch,
				}
			};
			_newButton = new ButtonElement
			{
				Style = new Style
				{
					Padding = new Thickness(10, 4),
					Margins = new Thickness(10, 4),
					BackColor = Color.LightGray,
					Hot = new Style 
					{
						Padding = new Thickness(10, 4),
						Margins = new Thickness(10, 4),
						BackColor = Color.DarkGray,
				},
					Pressed = new Style
					{
						Padding = new Thickness(10, 4),
						Margins = new Thickness(10, 4),
						BackColor = Color.Gray,
					},
				},
			};
			_newButton.Click += new EventHandler(NewButton_Click);
			buttonContainer.Children.Add(_newButton);
			this.Children.Add(buttonContainer);

			// The provider goes to the grid's site, so editors opened from the grid can ask it for
			// design services.
			_propertGridElement = new PropertGridElement(provider);
			_propertGridElement.Height = ScaleToDeviceDPI(_startHeight);
			_propertGridElement.Width = ScaleToDeviceDPI(_startWidth);
			this.Children.Add(_propertGridElement);
		}

		/// <summary>
		/// Disposes the styles of this panel, of the preview box and of each direct child and
		/// grandchild, then disposes the hosted PropertyGrid control. Styles of deeper descendants
		/// are not touched here.
		/// </summary>
		public void Dispose()
		{
			Style?.Dispose();
			_iconPanel.Style?.Dispose();
			_iconPanel.Children.Clear();
			_iconName.Style?.Dispose();
			if (HasChildren)
			{
				foreach (Element item in Children)
				{
					if (item.HasChildren)
					{
						foreach (Element subItem in item.Children)
						{
							subItem.Style?.Dispose();
						}
					}
					item.Style?.Dispose();
				}
			}
			_propertGridElement.Control.Dispose();
		}

		#endregion

		#region Element Event Handlers

		private void NewButton_Click(object sender, EventArgs e)
		{

			// Requires the host control to be an IconPicker inside an IconsPickerForm; otherwise
			// the cast throws, or the null form throws on OwnerForm.
			IconPicker iconPicker = (IconPicker)HostControl;
			IconsPickerForm iconPickerForm = (iconPicker.FindForm() as IconsPickerForm);
			Form ownerForm = iconPickerForm.OwnerForm;

			// The type name comes from SetSelectedType. Any other value, including null before
			// that call, gives a bitmap icon: "C1FontIcon" builds a font icon, while "Foo" builds
			// a bitmap icon.
			C1Icon c1Icon = _typeName switch
			{
				"C1PathIcon" => new C1PathIcon(),
				"C1FontIcon" => new C1FontIcon(),
				_ => new C1BitmapIcon(),
			};
			// For bitmap icons this default size is replaced by the picked image's size below.
			c1Icon.Size = iconPicker.DefaultIconSize;

			if (c1Icon is C1BitmapIcon c1BitmapIcon)
			{
				// The current image is the editor's starting value; it is null when the current
				// selection is not a bitmap icon.
				Image oldImage = (SelectedIcon as C1BitmapIcon)?.Source;

				// TopMost is lowered while the image editor runs, and the finally block restores
				// it even if the editor throws.
				ownerForm.TopMost = false;
				try
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(c1Icon);
					// The new icon's Source descriptor is handed to the owner form, which then
					// acts as the editor's context below.
					PropertyDescriptor prop = props.Find("Source", false);

					UITypeEditor uitypeEditor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
					if (uitypeEditor != null)
					{
						if (ownerForm is IconSetFloatieForm iconSetFloatieForm)
						{
							iconSetFloatieForm.PropertyDescriptor = prop;
						}
						if (ownerForm is IconSetEditorForm iconSetEditorForm)
						{
							iconSetEditorForm.PropertyDescriptor = prop;
						}

						// The owner form is used as both context and service provider, so it must
						// implement both interfaces or the cast throws.
						object newImage = uitypeEditor.EditValue((ITypeDescriptorContext)(object)ownerForm, (IServiceProvider)(object)ownerForm, oldImage);
						// Getting the same reference back, for example after cancelling, leaves
						// the selection unchanged. A new image replaces Source and sets the size,
						// so a 24x24 image gives a 24x24 icon. Key and ImageList are then cleared.
						if (!ReferenceEquals(newImage, oldImage) && newImage is Image image)
						{
							c1BitmapIcon.Source = image;
							if (image != null)
							{
								c1BitmapIcon.Size = image.Size;
							}
							c1BitmapIcon.Key = null;
							c1BitmapIcon.ImageList = null;
							UpdateIconElement(c1BitmapIcon);
						}
					}
				}
				finally
				{
					ownerForm.TopMost = true;
				}
			}
			else
			{
				// Path and font icons appear at once with the default size, without any editor.
				UpdateIconElement(c1Icon);
			}
		}

		#endregion

		#region Public interface

		/// <summary>
		/// The name is formatted into the button caption; the type name chooses the class that
		/// NewButton_Click creates.
		/// </summary>
		internal void SetSelectedType(string name, string typeName)
		{
			_newButton.Text = string.Format(MiscStrings.NewIcon, name);
			_typeName = typeName;
		}

		internal void UpdateIconElement(C1Icon icon)
		{
			SelectedIcon = icon;
			if (icon != null)
			{
				_iconElement = IconElement.CreateElement(icon);
				_iconName.Text = icon.Key;
				_propertGridElement.SetSelectedIcon(icon);
			}
			else
			{
				// A null icon shows the NoneIcon preview and the None text, and removes the grid's
				// selection.
				_iconElement = IconElement.CreateElement(IconSetViewer.NoneIcon);
				_iconName.Text = MiscStrings.None;
				_propertGridElement.ResetSelectedIcon();

			}
			_iconPanel.Children.Clear();
			_iconPanel.Children.Add(_iconElement);
			_iconPanel.Children.Add(_iconName);
		}

		internal C1Icon SelectedIcon { get; private set; }

		#endregion

		#region InnerElements

		/// <summary>
		/// Wraps a PropertyGrid with its help pane hidden and shows the selected icon in it.
		/// </summary>
		private class PropertGridElement : ControlHostElement
		{
			private readonly PropertyGrid _propertyGrid;
			internal PropertGridElement(IServiceProvider provider)
			{
				_propertyGrid = new PropertyGrid();
				_propertyGrid.HelpVisible = false;
				_propertyGrid.Site = new PropertyGridSite(provider, _propertyGrid);
				Control = _propertyGrid;
			}
			internal void SetSelectedIcon(C1Icon c1Icon)
			{
				_propertyGrid.SelectedObject = c1Icon;
			}
			internal void ResetSelectedIcon()
			{
				_propertyGrid.SelectedObject = null;
			}
		}

		#endregion
	}
}
