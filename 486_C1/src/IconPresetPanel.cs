/*
 * Shows a titled, filterable, scrollable list of named presets as check buttons. Typing in the
 * search box hides buttons whose text lacks the search string, ignoring case. The reset button
 * clears the search text and unchecks every preset. Checking a preset unchecks the others unless
 * Ctrl is held, and each selection change raises FilterChanged2, which consumers read back through
 * CheckedPresets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Framework;

internal class IconPresetPanel : BasePanel, IDisposable
{
	#region fields

	private readonly ColumnPanel   _elemPanel;
	private readonly SearchBox     _elemFilter;

	/// <summary>
	/// Set while this panel itself toggles Checked, so the CheckedChanged2 events fired by those
	/// changes are ignored instead of re-entering OnSelectedChanged.
	/// </summary>
	private          bool          _bReflection;

	#endregion fields

	#region constructor

	internal IconPresetPanel()
	{
		// initial this.Style
		this.Style = new Style()
		{
			Padding = new Padding() { Left = 5, Right = 5, Bottom = 0, Top = 0 }
		};

		// constructor for title RowBar
		TextElement titleBar = new TextElement()
		{
			Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.IconsPreset,
			Style = new Style()
			{
				Font = new Font(Style.DefaultStyle.Font.FontFamily, 10, FontStyle.Bold),
				Margins = new Thickness(5, 2)
			}
		};
		this.Children.Add(titleBar);

		// constructor _elemFilter
		_elemFilter = new SearchBox();
		_elemFilter.SearchChanged2 += (s, e) => AfterFilter();

		this.Children.Add(_elemFilter);

		// constructor _elemPanel
		_elemPanel = new ColumnPanel()
		{
			Style = new Style()
			{
				HorizontalAlignment = Alignment.Center,
				Padding = 3,
				BackColor = Color.WhiteSmoke
			}
		};

		ScrollBarPanel scrBarPanel = new ScrollBarPanel()
		{
			ContentElement = _elemPanel,
			ScrollBars = ScrollBars.Vertical,
			HitTestable = true
		};

		this.Children.Add(scrBarPanel);
	}
	#endregion constructor

	#region IDisposable Members

	public void Dispose()
	{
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
	}

	#endregion IDisposable Members

	public override void Layout(Graphics graphics)
	{
		// Lays out only when dirty, sizing to the parent first so the children are placed against
		// the final width and height.
		if (IsDirty)
		{
			SizeToParent();
			LayoutChildren(graphics);
			SetDirty(false);
		}
	}

	/// <summary>
	/// Provides the default layout for an element. Use this method to implement your own layout behavior
	/// or to wrap an existing layout with additional layout logic.
	/// </summary>
	/// <param name="graphics">
	/// The graphics object used for rendering.
	/// </param>
	protected override void LayoutChildren(Graphics graphics)
	{
		// Relies on the child order set in the constructor: title at index 0, search box at 1,
		// scroll panel at 2. The title and search box take their natural heights, stacked from the
		// top, and the scroll panel fills the rest. For example, a 300-high panel with a 20-high
		// title and a 30-high search box gives the list 250.
		Element child;

		// first, the title bar
		child = this.Children[0];
		child.Layout(graphics);
		child.SetBounds(graphics, new Rectangle(0, 0, this.Width, child.Height));

		// also layout the filter panel
		_elemFilter.Layout(graphics);
		_elemFilter.SetBounds(graphics, new Rectangle(0, child.Bounds.Bottom, this.Width, _elemFilter.Height));

		// also layout the icon panel
		int height = this.Height - _elemFilter.Bounds.Bottom;
		child = this.Children[2];
		child.SetBounds(graphics, new Rectangle(0, _elemFilter.Bounds.Bottom, this.Width, height));
	}

	#region event FilterChanged

	public event EventHandler FilterChanged2;

	private void OnFilterChanged()
	{
		FilterChanged2?.Invoke(this, EventArgs.Empty);
	}

	private void AfterFilter()
	{
		// An empty search shows every button. Matching uses the padded button text, so a search
		// with trailing spaces, such as "ab ", still matches a name "ab" shorter than 50
		// characters.
		foreach (PresetButton child in _elemPanel.Children)
		{
			if (_elemFilter.SearchText.Length > 0)
			{
				child.Visible = child.Text.ToLower().Contains(_elemFilter.SearchText.ToLower());
			}
			else
			{
				child.Visible = true;
			}
		}
	}

	#endregion event FilterChanged

	#region internal - methods and properties

	internal void SetPresets(IEnumerable<string> lstNames)
	{
		// Old buttons have their styles disposed and their handlers detached before the list is
		// replaced. The current search text is then applied to the new buttons.
		foreach (PresetButton btn in _elemPanel.Children)
		{
			btn.Style?.Dispose();
			btn.CheckedChanged2 -= OnSelectedChanged;
		}

		_elemPanel.Children.Clear();

		lstNames.Select(x => new PresetButton(x))
			.ToList()
			.ForEach(x =>
				{
					x.CheckedChanged2 += OnSelectedChanged;
					_elemPanel.Children.Add(x);
				});

		// Filter
		AfterFilter();
	}

	internal IEnumerable<string> CheckedPresets
	{
		get
		{
			// This is a lazy query: each enumeration reads the current checked states in panel
			// order and yields the unpadded names.
			return _elemPanel.Children
				.Cast<PresetButton>()
			    .Where(x => x.Checked)
			    .Select(x => x.PresetName);
		}
	}

	internal void ClearCheckedPresets()
	{
		// Does nothing when called during another change. FilterChanged2 is raised only if at
		// least one preset was actually checked.
		if (!_bReflection)
		{
			_bReflection = true;

			IEnumerable<PresetButton> ckEleItems = _elemPanel.Children.Cast<PresetButton>()
				.Where(x => x.Checked);
			if (ckEleItems.Count() > 0)
			{
				foreach (PresetButton item in ckEleItems)
				{
					item.Checked = false;
				}
				OnFilterChanged();
			}

			_bReflection = false;
		}
	}

	private void OnSelectedChanged(object sender, EventArgs e)
	{
		// Ctrl is read at the moment of the change; while it is held, other checked presets stay
		// checked, which allows multiple selection.
		bool OnWithControl = (Control.ModifierKeys == Keys.Control);

		if (!_bReflection)
		{
			_bReflection = true;

			if (!OnWithControl)
			{
				// The sender is excluded, so it keeps whatever state the click gave it, checked or
				// unchecked.
				var items = from item in _elemPanel.Children.Cast<PresetButton>()
					where item.Checked &&
						(object)item != sender
					select item;

				foreach (PresetButton item in items)
				{
					item.Checked = false;
				}
			}

			// Raised for unchecks as well as checks, including a change that leaves nothing
			// checked.
			OnFilterChanged();

			_bReflection = false;
		}
	}

	#endregion internal - methods and properties

	#region nested class SearchBox

	private class SearchBox : RowPanel
	{
		private TextBoxElement _textBox;
		private ButtonElement  _btnReset;
		private IconElement    _iconReset;

		public SearchBox()
		{
			this.Style = new Style()
			{
				ForeColor           = Color.Black,
				Padding             = 4,
				Margins             = 1,
				BackColor           = Color.White,
				HorizontalAlignment = Alignment.Center,
				VerticalAlignment   = Alignment.Near
			};

			_textBox = new TextBoxElement();
			_textBox.TextBox.TextChanged += OnTextChanged;
			_textBox.Width  = ScaleToDeviceDPI(130);
			_textBox.Height = ScaleToDeviceDPI(20);
			this.Children.Add(_textBox);

			_iconReset = IconElement.CreateElement(IconSetView.ResetIcon);
			_iconReset.Size  = ScaleToDeviceDPI(new Size(18, 18));
			_iconReset.Style = new Style() { ForeColor = Color.FromArgb(133, 145, 162) };

			_btnReset = new ButtonElement();
			_btnReset.Children.Add(_iconReset);
			_btnReset.Click += OnResetClicked;
			this.Children.Add(_btnReset);
		}

		protected override void FinalizeUI()
		{
			base.FinalizeUI();
			_btnReset.Children.Clear();
		}

		public string SearchText
		{
			get { return _textBox.Text; }
		}

		public event EventHandler SearchChanged2;

		private void OnSearchChanged()
		{
			SearchChanged2?.Invoke(this, EventArgs.Empty);
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			OnSearchChanged();
		}

		private void OnResetClicked(object sender, EventArgs e)
		{
			// Setting the text fires TextChanged, which re-runs the filter and shows every button
			// before the checks are cleared.
			_textBox.Text = string.Empty;
			// The owning panel is found through the element tree, so checks are cleared only when
			// this box sits inside an IconPresetPanel.
			IconPresetPanel panel = GetParentOfType(typeof(IconPresetPanel)) as IconPresetPanel;
			if (panel != null)
			{
				panel.ClearCheckedPresets();
			}
		}
	}

	#endregion nested class SearchBox

	#region nested class PresetButton

	private class PresetButton : CheckButtonElement
	{
		private readonly string _presetName;

		public PresetButton(string name)
		{
			_presetName = name;
			// The displayed text is padded to 50 characters, which has no effect on longer names.
			// PresetName keeps the raw name that CheckedPresets returns.
			this.Text = name.PadRight(50);
			this.Style = new Style()
			{
				Padding = new Thickness(5, 4),
				Hot = new Style()
				{
					Padding   = new Thickness(5, 4),
					BackColor = Color.FromArgb(133, 145, 162),
					ForeColor = Color.White
				},
				Pressed = new Style()
				{
					Padding   = new Thickness(5, 4),
					BackColor = Color.FromArgb(133, 145, 162),
					ForeColor = Color.White
				},
				HorizontalAlignment = Alignment.Center
			};
		}

		public event EventHandler CheckedChanged2;

		protected override void OnCheckedChanged()
		{
			base.OnCheckedChanged();
			// Raised after the base handling on every check-state change; this is the event
			// OnSelectedChanged listens to.
			CheckedChanged2?.Invoke(this, EventArgs.Empty);
		}

		public string PresetName
		{
			get { return _presetName; }
		}
	}

	#endregion nested class PresetButton
} // class IconPresetPanel
