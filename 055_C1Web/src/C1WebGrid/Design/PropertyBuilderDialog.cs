// The grid designer's property builder and its layout-loading dialog, with the style holder of the Format page, which
// no part declares: written from their callers (the grid designer's verbs and the Columns, Format and Borders pages).
// The builder lists its pages on the left (MenuList) and shows the chosen one; a page reports its edits through
// MarkChanged, and OK or Apply hands every page's edits to the grid, announced to the designer host as a component
// change. Colours are read and written as HTML colour names.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using Style = System.Web.UI.WebControls.Style;
using TableItemStyle = System.Web.UI.WebControls.TableItemStyle;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Web.C1WebGrid.Util.Serialization;

namespace C1.Web.C1WebGrid.Design
{
	internal class PropertyBuilderDialog : Form
	{
		private C1WebGridDesigner _designer;
		private IComponentChangeService _changer;
		private readonly ListBox _menuList = new ListBox();
		private readonly Panel _pagePanel = new Panel();
		private readonly Button _okButton = new Button();
		private readonly Button _cancelButton = new Button();
		private readonly Button _applyButton = new Button();
		private readonly System.Windows.Forms.Control[] _pages;
		private bool _changed;

		internal PropertyBuilderDialog()
		{
			_pages = new System.Windows.Forms.Control[] { new ColumnsPanel(), new FormatPanel(), new BordersPanel() };
			_menuList.Items.AddRange(new object[] { Localizer.GetString("Columns"), Localizer.GetString("Format"), Localizer.GetString("Borders") });
			_menuList.SetBounds(8, 8, 110, 420);
			_pagePanel.SetBounds(124, 8, 410, 420);
			foreach (System.Windows.Forms.Control page in _pages)
			{
				page.Visible = false;
				page.Dock = DockStyle.Fill;
				_pagePanel.Controls.Add(page);
			}
			_okButton.Text = Localizer.GetString("OK");
			_okButton.SetBounds(290, 436, 76, 24);
			_okButton.Click += delegate { Apply(); DialogResult = DialogResult.OK; };
			_cancelButton.Text = Localizer.GetString("Cancel");
			_cancelButton.SetBounds(372, 436, 76, 24);
			_cancelButton.DialogResult = DialogResult.Cancel;
			_applyButton.Text = Localizer.GetString("Apply");
			_applyButton.SetBounds(454, 436, 76, 24);
			_applyButton.Enabled = false;
			_applyButton.Click += delegate { Apply(); };
			_menuList.SelectedIndexChanged += delegate { ShowPage(_menuList.SelectedIndex); };
			Controls.AddRange(new System.Windows.Forms.Control[] { _menuList, _pagePanel, _okButton, _cancelButton, _applyButton });
			AcceptButton = _okButton;
			CancelButton = _cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(542, 468);
			Text = Localizer.GetString("C1WebGrid Properties");
		}

		/// <summary>Hands the grid to the pages; must be called before the dialog is shown.</summary>
		internal void SetDesigner(C1WebGridDesigner designer, IComponentChangeService changer)
		{
			_designer = designer;
			_changer = changer;
			foreach (IPropertyPanel page in _pages)
				page.Initialize(this);
		}

		internal C1WebGridDesigner Designer
		{
			get { return _designer; }
		}

		internal C1WebGrid Grid
		{
			get { return _designer == null ? null : (C1WebGrid)_designer.Component; }
		}

		internal ListBox MenuList
		{
			get { return _menuList; }
		}

		internal Button OkButton
		{
			get { return _okButton; }
		}

		/// <summary>A page (or, with null, the designer) reports an edit: Apply becomes possible.</summary>
		internal void MarkChanged(object page)
		{
			_changed = true;
			_applyButton.Enabled = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (_menuList.SelectedIndex < 0)
				_menuList.SelectedIndex = 0;
		}

		private void ShowPage(int index)
		{
			for (int i = 0; i < _pages.Length; i++)
				_pages[i].Visible = i == index;
		}

		/// <summary>Every page writes its edits to the grid, announced to the designer host.</summary>
		private void Apply()
		{
			if (!_changed || Grid == null)
				return;
			if (_changer != null)
				_changer.OnComponentChanging(Grid, null);
			foreach (IPropertyPanel page in _pages)
				page.Apply();
			if (_changer != null)
				_changer.OnComponentChanged(Grid, null, null, null);
			_changed = false;
			_applyButton.Enabled = false;
		}

		/// <summary>The HTML name of a colour ("Red", "#FF8000"); empty for no colour.</summary>
		internal static string ColorToString(Color color)
		{
			return color.IsEmpty ? string.Empty : ColorTranslator.ToHtml(color);
		}

		/// <summary>A colour from its HTML name; empty text, or text that names no colour, gives no colour.</summary>
		internal static Color ParseColor(string text)
		{
			if (text == null || text.Trim().Length == 0)
				return Color.Empty;
			try
			{
				return ColorTranslator.FromHtml(text.Trim());
			}
			catch (Exception)
			{
				return Color.Empty;
			}
		}
	}

	/// <summary>Lets the user choose which parts of a layout file to load (the designer's LayoutType).</summary>
	internal class LoadLayoutDialog : Form
	{
		private static readonly LayoutTypeFlags[] Parts =
		{
			LayoutTypeFlags.Styles, LayoutTypeFlags.Columns, LayoutTypeFlags.Appearance, LayoutTypeFlags.Behavior, LayoutTypeFlags.Sizes
		};
		private readonly C1WebGridDesigner _designer;
		private readonly CheckedListBox _list = new CheckedListBox();

		internal LoadLayoutDialog(C1WebGridDesigner designer)
		{
			_designer = designer;
			_list.CheckOnClick = true;
			_list.SetBounds(8, 8, 200, 100);
			foreach (LayoutTypeFlags part in Parts)
				_list.Items.Add(Localizer.GetString(part.ToString()), (designer.LayoutType & part) != 0);
			Button ok = new Button();
			ok.Text = Localizer.GetString("OK");
			ok.SetBounds(48, 116, 76, 24);
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = Localizer.GetString("Cancel");
			cancel.SetBounds(132, 116, 76, 24);
			cancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new System.Windows.Forms.Control[] { _list, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(216, 148);
			Text = Localizer.GetString("Load layout");
		}

		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				LayoutTypeFlags flags = LayoutTypeFlags.None;
				for (int i = 0; i < Parts.Length; i++)
				{
					if (_list.GetItemChecked(i))
						flags |= Parts[i];
				}
				_designer.LayoutType = flags;
			}
			base.OnClosed(e);
		}
	}

	/// <summary>
	/// The style a node of the Format page edits: a working copy of the grid's, a column's (its width) or a row
	/// style, written back to its owner when the page applies.
	/// </summary>
	internal class StyleTag
	{
		private readonly object _owner;
		private readonly TableItemStyle _style = new TableItemStyle();

		internal StyleTag(object owner)
		{
			_owner = owner;
			if (owner is C1WebGrid)
				_style.CopyFrom(((C1WebGrid)owner).ControlStyle);
			else if (owner is C1Column)
				_style.CopyFrom(((C1Column)owner).ItemStyle);
			else if (owner is Style)
				_style.CopyFrom((Style)owner);
		}

		internal object Owner
		{
			get { return _owner; }
		}

		internal TableItemStyle Style
		{
			get { return _style; }
		}

		internal void WriteBack()
		{
			C1WebGrid grid = _owner as C1WebGrid;
			if (grid != null)
			{
				grid.ForeColor = _style.ForeColor;
				grid.BackColor = _style.BackColor;
				grid.HorizontalAlign = _style.HorizontalAlign;
				grid.Font.CopyFrom(_style.Font);
				return;
			}
			C1Column column = _owner as C1Column;
			if (column != null)
			{
				column.ItemStyle.Width = _style.Width;
				return;
			}
			Style style = _owner as Style;
			if (style != null)
			{
				style.Reset();
				style.CopyFrom(_style);
			}
		}
	}
}
