using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Protocol.Endpoints.Themes;

namespace C1.Win.Design.Client.Editors.Themes
{
  /// <summary>
  /// Drop-down list of themes that closes the editor drop-down when an item is clicked.
  /// </summary>
  public class ThemeListBox : ListBox
  {
    private IWindowsFormsEditorService _editorService;
    private GetThemeNamesResponse _themeInfos;
    private bool _showDefault;

    public ThemeListBox(IWindowsFormsEditorService editorService, GetThemeNamesResponse response, bool showDefault)
    {
      _editorService = editorService;
      _themeInfos = response;
      _showDefault = showDefault;
      // Variable owner draw is needed because captioned items are taller than plain ones.
      DrawMode = DrawMode.OwnerDrawVariable;
      BorderStyle = BorderStyle.None;
      // IntegralHeight is off so the resizable drop-down can show a partial last item.
      IntegralHeight = false;
      FormattingEnabled = true;
      FillItems();
    }

    public string SelectedThemeName
    {
      get
      {
        if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
          return ((ThemeListItem)Items[SelectedIndex]).ThemeName;
        else
          return null;
      }
      set
      {
        int index = -1;
        if (!string.IsNullOrEmpty(value))
          for (int i = 0; i < Items.Count; i++)
            if (string.Compare(((ThemeListItem)Items[i]).ThemeName, value) == 0)
            {
              index = i;
              break;
            }
        // An unmatched value sets -1, which clears the selection.
        SelectedIndex = index;
        if (SelectedIndex >= 0)
          MakeItemVisible(SelectedIndex);
      }
    }

    /// <summary>
    /// Fills the theme items and gets the displayed items.
    /// </summary>
    private void FillItems()
    {
      BeginUpdate();
      Items.Clear();
      Items.AddRange(ThemeUtils.GetThemeItems(_themeInfos, _showDefault).ToArray());
      EndUpdate();
    }

    /// <summary>
    /// Makes the item at the index visible.
    /// </summary>
    /// <param name="index">Index.</param>
    private void MakeItemVisible(int index)
    {
      // Items have varying heights, so the new TopIndex is found by adding up item heights rather
      // than counting rows.
      if (index == TopIndex)
        return;
      if (index < TopIndex)
      {
        TopIndex = index;
        return;
      }
      int clientH = ClientSize.Height;
      int height = 0;
      int itemIdx = TopIndex;
      // Item heights from top till "index"
      while (itemIdx < Items.Count && itemIdx < index
          && height < clientH)
      {
        height += GetItemHeight(itemIdx);
        itemIdx++;
      }
      // The loop stops at index only when every item above it fitted, so the item starts inside
      // the client area.
      if (itemIdx == index && height <= clientH)
        // Item visible
        return;

      // Item heights behind "index"
      itemIdx = index;
      height = GetItemHeight(itemIdx);
      // An item at least as tall as the view is shown from its top.
      if (height >= clientH)
      {
        // Scroll to item
        TopIndex = index;
        return;
      }
      // Walks upward from the target, adding heights until the view is filled, to find the highest
      // top item that still keeps the target fully visible.
      itemIdx--;
      while (itemIdx >= 0 && height < clientH)
      {
        height += GetItemHeight(itemIdx);
        itemIdx--;
      }
      // If the last added item overflowed, the top moves back down by one so the target stays
      // fully shown.
      TopIndex = height <= clientH ? itemIdx + 1 : itemIdx + 2;
    }

    /// <summary>
    /// Raises the <see cref="M:System.Windows.Forms.Control.MeasureItem" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MeasureItemEventArgs" /> that contains the event data.</param>
    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
      ThemeUtils.OnMeasureItem(Items, Font, e);
      base.OnMeasureItem(e);
    }

    /// <summary>
    /// Raises the <see cref="M:System.Windows.Forms.ListBox.OnDrawItem(System.Windows.Forms.DrawItemEventArgs)" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.DrawItemEventArgs" /> that contains the event data.</param>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      ThemeUtils.OnDrawItem(Items, Font, e);

      // Call base definition
      base.OnDrawItem(e);
    }

    protected override void OnClick(System.EventArgs e)
    {
      base.OnClick(e);
      // A single click commits the choice; the selection has already changed by the time the click
      // is raised.
      _editorService.CloseDropDown();
    }
  }
}
