/*
 * Defines a radial menu node: a settable parent, display data, and checked, enabled and pressed
 * state. It also covers sector position and span, child access by index or sector, adding,
 * removing and clearing children, expanding and collapsing, and cancelable opening and closing
 * hooks.
 */
using System.ComponentModel;

using System.Drawing;

using C1.Win.CalviNix;

internal interface IRadialMenuItem
{
    IRadialMenuItem Parent2 { get; set; }

    string Name { get; }

    string Text { get; }

    string ToolTip { get; }

    Image Image { get; }

    bool Checked { get; }

    bool Enabled { get; }

    bool Pressed { get; set; }

    int SectorIndex { get; }

    int SectorCount { get; }

    int SectorSpan { get; }

    int Sector { get; }

    IRadialMenuItem GetItemAt(int index);

    IRadialMenuItem GetSectorItem(int sector, int offset = 0);

    bool IsSelected { get; }

    void Expand();

    void AddItem(RadialMenuItemBase item);

    void RemoveItem(RadialMenuItemBase item);

    void Clear();

    void Collapse();

    void OnOpening2(CancelEventArgs e);

    void OnClosing2(CancelEventArgs e);

    object Tag { get; }
}
