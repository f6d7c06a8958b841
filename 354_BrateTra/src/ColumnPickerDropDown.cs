/*
 * Drop-down window that hosts a column picker view for a ColumnPickerOwner. The constructor sets
 * DPI scaling and a 446x214 client size. SetColumnPickerView then adds the view, initializes it
 * with its source, and takes the view's default size, or the form size if the view reports none,
 * as the content size. On dispose the view is removed and asked to release its resources.
 * GetOwnerBounds gives the base class the owner's bounds.
 */
using C1.Framework;
using C1.Win.BrateTra;
using C1.Win.BrateTra.ColumnPicker;
using System.Drawing;
using System.Windows.Forms;

class ColumnPickerDropDown : DropDownFormBase
{
    private IColumnPickerView _colPicker;
    private ColumnPickerOwner _owner;
    private Size size;

    internal ColumnPickerDropDown(ColumnPickerOwner owner) : base(owner)
    {
        base.SuspendLayout();
        base.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        base.ClientSize = new System.Drawing.Size(446, 214);
        base.ResumeLayout(false);
        base.AutoScaleMode = AutoScaleMode.Dpi;

        base.NoPostOnEnter = true;

        _owner = owner;  
    }

    internal void SetColumnPickerView(IColumnPickerView colPicker, ColumnPickerSearchMode searchMode, object source)
    {
        _colPicker = colPicker;
        Controls.Add(_colPicker as Control);
        _colPicker.Initialize(source);
        this.size = _colPicker.ViewDefaultSize != System.Drawing.Size.Empty ? _colPicker.ViewDefaultSize : this.Size;
        Focusable = true; 
    }

    
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Controls.Remove(_colPicker as Control);
            _colPicker.ReleaseResources();
        }
        base.Dispose(disposing);
    }     

    protected override Size GetContentSize()
    {
        return size;
    }

    protected override Rectangle GetOwnerBounds()
    {
        return _owner.GetBounds();      
    }
    
    /// <summary>
    /// Theme styles passed in are ignored, so the drop-down keeps its own look.
    /// </summary>
    public override void ApplyStyle(C1.Win.Themes.BaseStyle style, int c1StyleFlags)
    {
        return;
    }
}
