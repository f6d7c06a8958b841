/*
 * A heading, a search box and a vertically scrolling list of checkable name items. Typing in the
 * search box hides the items whose text does not contain the search string, ignoring case.
 * Checking an item normally unchecks every other item; holding exactly the Control key keeps them,
 * so several can be checked. Each such change raises FilterChanged, and SelectedNames gives the
 * checked names. The _updating flag stops the unchecks done inside the handler and in ResetFilter
 * from re-entering and raising more events.
 */
using C1.Framework;
using C1.Win.Ribbon.Design.Forms.InnerControls;
using C1.Win.Ribbon.Localization.DesignStrings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
	internal class FilterPanel : BasePanel, IDisposable
	{
		#region Fields
		private readonly FilterPanel.SearchElement _searchElement;
		private readonly ColumnPanel _listPanel;
		/// <summary>
		/// Re-entrancy guard: it is true while this class itself is changing Checked states, so the
		/// CheckedChanged events raised in that time are ignored.
		/// </summary>
		private bool _updating;

		#endregion

		#region Construct/Dispose

		internal FilterPanel()
		{
			Style = new Style
			{
				Padding = new Padding { Left = 5, Right = 5, Bottom = 0, Top = 0 },
			};

			TextElement filters = new TextElement
			{
				Text = MiscStrings.IconsPreset,
				Style = new Style
				{
					Font = new Font(Style.DefaultStyle.Font.FontFamily, 10, FontStyle.Bold),
					Margins = new Thickness(5, 2),
				},
			};
			Children.Add(filters);

			_searchElement = new SearchElement();
			// Every text change in the search box reapplies visibility to the current list items.
			_searchElement.SearchChanged += (object s, EventArgs e) => UpdateVisibleItems();
			Children.Add(_searchElement);

			_listPanel = new ColumnPanel
			{
				Style = new Style
				{
					HorizontalAlignment = Alignment.Stretch,
					Padding = 3,
					BackColor = Color.WhiteSmoke,
				}
			};

			// Third child, at index 2; LayoutChildren depends on this order of heading, search box
			// and scroll panel.
			ScrollBarPanel scrollPanelIconsLibrary = new ScrollBarPanel
			{
				ContentElement = _listPanel,
				ScrollBars = ScrollBars.Vertical,
				HitTestable = true,
			};
			Children.Add(scrollPanelIconsLibrary);
		}

		/// <summary>
		/// Disposes the styles of direct children and grandchildren only.
		/// </summary>
		public void Dispose()
		{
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
		}

		#endregion
		/// <summary>
		/// Recomputes only when dirty: it sizes to the parent, lays out the children and then
		/// clears the flag.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				SizeToParent();
				LayoutChildren(g);

				SetDirty(false);
			}
		}

		/// <summary>
		/// The heading and search box are stacked at their own heights, and the scroll panel gets
		/// the rest. For example, a height of 400 with a 20-pixel heading and a 28-pixel search box
		/// puts the list at y=48 with a height of 352.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			Element elementBanner = Children[0];
			elementBanner.Layout(g);
			elementBanner.SetBounds(g, new Rectangle(0, 0, Width, elementBanner.Height));

			_searchElement.Layout(g);
			_searchElement.SetBounds(g, new Rectangle(0, elementBanner.Bounds.Bottom, Width, _searchElement.Height));

			int listPanelTopBoundPos = _searchElement.Bounds.Bottom;
			int listPanelHeigth = Height - listPanelTopBoundPos;
			Children[2].SetBounds(g, new Rectangle(0, listPanelTopBoundPos, Width, listPanelHeigth));
		}

		#region Events
		public event EventHandler FilterChanged;

		private void OnFilterChanged()
		{
			FilterChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Element Event Handlers ]

		/// <summary>
		/// Both sides are lowered before Contains, so "arr" shows "Arrow". An empty search string
		/// shows every item.
		/// </summary>
		private void UpdateVisibleItems()
		{
			foreach (FilterItemElement filterItem in _listPanel.Children)
			{
				if (_searchElement.SearchString.Length > 0)
				{
					filterItem.Visible = filterItem.Text.ToLower().Contains(_searchElement.SearchString.ToLower());
				}
				else
				{
					filterItem.Visible = true;
				}
			}
		}

		#endregion

		#region Internal API
		/// <summary>
		/// Each old item has its style disposed and its handler detached before the list is
		/// cleared. The new items are wired and added in input order, and the current search string
		/// is then applied to them. An empty sequence leaves an empty list.
		/// </summary>
		internal void SetItems(IEnumerable<string> items)
		{
			foreach (FilterItemElement filterItem in _listPanel.Children)
			{
				filterItem.Style?.Dispose();
				filterItem.CheckedChanged -= NameItem_CheckedChanged;
			}
			_listPanel.Children.Clear();

			items.Select(x => new FilterItemElement(x)).ToList().ForEach(x =>
			{
				x.CheckedChanged += NameItem_CheckedChanged;
				_listPanel.Children.Add(x);
			});
			UpdateVisibleItems();

		}

		/// <summary>
		/// A lazy query: it reflects the Checked states at the time it is enumerated and returns
		/// the unpadded names in list order.
		/// </summary>
		internal IEnumerable<string> SelectedNames
		{
			get
			{
				IEnumerable<FilterItemElement> filterElements = _listPanel.Children.Cast<FilterItemElement>().Where(x => x.Checked);
				return filterElements.Select(x => x.IconName);
			}
		}

		/// <summary>
		/// Unchecks all checked items and raises FilterChanged once, and only if at least one item
		/// was checked. It does nothing while another update is running.
		/// </summary>
		internal void ResetFilter()
		{
			if (!_updating)
			{
				_updating = true;
				IEnumerable<FilterItemElement> filterElements = _listPanel.Children.Cast<FilterItemElement>().Where(x => x.Checked);
				if (filterElements.Count() > 0)
				{
					foreach (FilterItemElement filterElement in filterElements)
					{
						filterElement.Checked = false;
					}
					OnFilterChanged();
				}
				_updating = false;
			}
		}
		#endregion

		/// <summary>
		/// Modifier keys are compared for equality, so Control+Shift counts as "not Control" and
		/// still clears the other checks. FilterChanged is raised for unchecks by the user as well.
		/// </summary>
		private void NameItem_CheckedChanged(object sender, EventArgs e)
		{
			if (!_updating)
			{
				_updating = true;
				if (Control.ModifierKeys != Keys.Control)
				{
					IEnumerable<FilterItemElement> filterElements = _listPanel.Children.Cast<FilterItemElement>().Where(x => x.Checked && x != sender);
					foreach (FilterItemElement filterElement in filterElements)
					{
						filterElement.Checked = false;
					}
				}
				OnFilterChanged();
				_updating = false;
			}
		}

		#region InnerElements
		/// <summary>
		/// A row with a DPI-scaled text box and a clear button showing the reset icon.
		/// </summary>
		private class SearchElement : RowPanel
		{
			#region Fields

			private TextBoxElement _textEditor;
			private ButtonElement _clearButton;
			private IconElement _icon;

			#endregion

			public SearchElement( ) : base()
			{
				Style = new Style
				{
					ForeColor = Color.Black,
					Padding = 4,
					Margins = 1,
					BackColor = Color.White,
					HorizontalAlignment = Alignment.Stretch,
					VerticalAlignment = Alignment.Center,
				};

				// Text
				_textEditor = new TextBoxElement();
				_textEditor.TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
				_textEditor.Width = ScaleToDeviceDPI(130);
				_textEditor.Height = ScaleToDeviceDPI(20);
				Children.Add(_textEditor);

				// Button
				_icon = IconElement.CreateElement(IconSetViewer.ResetIcon);
				_icon.Size = ScaleToDeviceDPI(new Size(18, 18));
				_icon.Style = new Style
				{
					ForeColor = Color.FromArgb(133, 145, 162),
				};
				_clearButton = new ButtonElement();
				_clearButton.Children.Add(_icon);
				_clearButton.Click += new EventHandler(ClearButton_Click);
				
				Children.Add(_clearButton);
			}
			/// <summary>
			/// After the base finalization, the icon is removed from the clear button's children.
			/// </summary>
			protected override void FinalizeUI( )
			{
				base.FinalizeUI();
				_clearButton.Children.Clear();
			}
			public string SearchString
			{
				get
				{
					return _textEditor.Text;
				}
			}

			#region Events
			public event EventHandler SearchChanged;
			
			private void OnSearchChanged()
			{
				SearchChanged?.Invoke(this, EventArgs.Empty);
			}

			#endregion

			#region Element Event Handlers ]

			private void TextBox_TextChanged(object sender, EventArgs e)
			{
				OnSearchChanged();
			}

			/// <summary>
			/// Clearing the text fires TextChanged, which raises SearchChanged and so shows all
			/// items again. The ancestor's filter is reset only when an IconsFilterPanel ancestor
			/// exists.
			/// </summary>
			private void ClearButton_Click(object sender, EventArgs e)
			{
				_textEditor.Text = string.Empty;
				IconsFilterPanel iconsFilterPanel = GetParentOfType(typeof(IconsFilterPanel)) as IconsFilterPanel;
				if (iconsFilterPanel != null)
				{
					iconsFilterPanel.ResetFilter();
				}
			}

		#endregion
		}

		/// <summary>
		/// A check button for one name. IconName keeps the name as given, while Text is
		/// right-padded to 50 characters; longer names stay unchanged.
		/// </summary>
		private class FilterItemElement : CheckButtonElement
		{
			public FilterItemElement(string iconName)
			{
				IconName = "";
				IconName = iconName;
				Text = iconName.PadRight(50);
				Style = new Style
				{
					Padding = new Thickness(5, 4),
					Hot = new Style
					{
						Padding = new Thickness(5, 4),
						BackColor = Color.FromArgb(133, 145, 162),
						ForeColor = Color.White,
					},
					Pressed = new Style
					{
						Padding = new Thickness(5, 4),
						BackColor = Color.FromArgb(133, 145, 162),
						ForeColor = Color.White,
					},
					HorizontalAlignment = Alignment.Stretch,
				};
			}

			#region Events
			public event EventHandler CheckedChanged;

			#endregion


			#region Methods
			/// <summary>
			/// The base handling runs before the public CheckedChanged event is raised.
			/// </summary>
			protected override void OnCheckedChanged()
			{
				base.OnCheckedChanged();
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
			#endregion

			public string IconName { get; }
		}
		#endregion
	}
}
