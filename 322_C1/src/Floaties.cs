/*
 * In-place caption editing glyphs for the designer. InplaceTextFloatie keeps an original and an
 * edited value and, on mouse down, opens an InplaceTextForm slightly larger than its first hit
 * area; subclasses supply that area. DockingTabPageFloatie uses the tab page's text rectangle and
 * first switches to the page if it isn't selected. NavBarFloatie uses the nav bar header and swaps
 * the edited value for the selected button before editing.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;

//***************************************************
#region class InplaceTextFloatie
//***************************************************
internal abstract class InplaceTextFloatie : ClippedGlyph
{
    /// <summary>
    /// Passed on to the editor form as its TargetPropName.
    /// </summary>
    string _descriptorName = string.Empty;
    object _editedValue; // initially equal to _originalValue
    object _originalValue;

    //-----------------------------------------
    public InplaceTextFloatie(IBarDesignerHost designer, GlyphController controller, 
        object originalValue, string descriptorName) 
        : base(designer, controller)
    {
        _descriptorName = descriptorName;
        _originalValue = originalValue;
        _editedValue = originalValue;
    }

    //-----------------------------------------
    public override string DisplayText
    {
        get { return DesignStrings.ClickToEditText; }
    }

    //-----------------------------------------
    public object HasHitAreas
    {
        // Despite its name, this reads and writes the edited value handed to the editor form.
        get { return _editedValue; }
        set { _editedValue = value; }
    }

    //-----------------------------------------
    public override bool OnMouseDown(MouseButtons buttons, Point point)
    {
        // create the form to edit/test the string
        Rectangle[] rects = this.ComputeHitAreas();
        // No hit area means no editor; returning false leaves the click unhandled.
        if (rects.Length == 0)
            return false;
        InplaceTextForm editor = new InplaceTextForm(_originalValue, _editedValue);

        // set the form's bounds
        Rectangle rect = this.AdornerRectToScreen(rects[0]);
        // Grows the area by 2 pixels on every side: a 100x20 area at (10,10) in screen coordinates
        // becomes 104x24 at (8,8).
        rect.Offset(-2, -2);
        rect.Width += 4;
        rect.Height += 4;
        editor.SetBounds(rect);
        
        // assign the text string
        editor.TargetPropName = _descriptorName;

        // display the editor         
        Controller.ShowToolForm(this, editor, editor.Location);
        return true;            
    }
}
#endregion class InplaceTextFloatie

//***************************************************
#region class DockingTabPageFloatie
//***************************************************
/// <summary>
/// Use inline editor for caption of tab pages of dock container.
/// </summary>
internal class DockingTabPageFloatie : InplaceTextFloatie
{
    C1DockingTabPage _page;

    //-----------------------------------------
    public DockingTabPageFloatie(
        IBarDesignerHost designer,
        GlyphController controller,
        object value,
        string descriptorName)
        : base(designer, controller, value, descriptorName)
    {
        // Null when the value isn't a C1DockingTabPage, in which case the hit area is built from
        // an empty rectangle and clicks go straight to the base editor.
        _page = value as C1DockingTabPage;
    }

    //-----------------------------------------
    public C1DockingTabPage HasHitAreas
    {
        get { return _page; }
    }
    
    //-----------------------------------------
    protected override Rectangle[] ComputeHitAreas()
    {
        Rectangle innerRect = Rectangle.Empty;
        if (_page != null)
            innerRect = _page.TextRectangle;
        Rectangle rect = this.ToAdornerRect(innerRect);
        return new Rectangle[] { rect };
    }

    //-----------------------------------------
    public override bool OnMouseDown(MouseButtons buttons, Point point)
    {
        try
        {
            // if this page is not selected, select it first
            if (_page != null && _page.Parent != null &&
                _page != ((C1DockingTab)_page.Parent).SelectedTab)
            {
                ((C1DockingTab)_page.Parent).SelectedTab = _page;

                // After switching tabs, the page is also made the designer's selection and the
                // glyphs are refreshed. The click is consumed without opening the editor, so a
                // second click edits the caption.
                object[] comps = new object[] { _page };
                this.ServiceHost.SelectionService.SetSelectedComponents(
                    comps, SelectionTypes.Auto);

                Controller.RefreshGlyphs();
                return true;
            }

            return base.OnMouseDown(buttons, point);
        }
        catch
        { 
            // Any exception, such as a parent that isn't a C1DockingTab failing the cast, turns
            // the click into an unhandled one.
            return false;
        }
    }

    //-----------------------------------------
    public override string DisplayText
    {
        get
        {
            if (_page != null && _page.Parent != null &&
                _page != ((C1DockingTab)_page.Parent).SelectedTab)
            {
                // Mirrors the OnMouseDown test, so the prompt says a click will switch pages
                // rather than edit.
                return DesignStrings.ClickToSwitchPage;
            }
            
            return base.DisplayText;
        }
    }
}
#endregion class DockingTabPageFloatie

//***************************************************
#region class NavBarFloatie
//***************************************************
/// <summary>
/// Use inline editor for the caption of the selected nav bar button.
/// </summary>
internal class NavBarFloatie : InplaceTextFloatie
{
    C1NavBar _nav;

    //-----------------------------------------
    public NavBarFloatie(
        IBarDesignerHost designer,
        GlyphController controller,
        object value,
        string descriptorName)
        : base(designer, controller, value, descriptorName)
    {
        _nav = value as C1NavBar;
    }

    //-----------------------------------------
    protected override Rectangle[] ComputeHitAreas()
    {
        // get the rect
        Rectangle rect = _nav.HeaderRectangle;

        // some inflation is required!!
        rect.Inflate(-2, -2);

        // convert client coords to control coords
        Rectangle selectRect = this.ToAdornerRect(rect);
        
        // hook it up and return it
        return new Rectangle[] { selectRect };
    }

    //-----------------------------------------
    public override bool OnMouseDown(MouseButtons buttons, Point point)
    {
        // Editing needs a selected button, which becomes the edited value passed to the form while
        // the original value stays the nav bar. Without a selected button the click is not
        // handled.
        if (_nav.SelectedButton != null)
        {
            HasHitAreas = _nav.SelectedButton;
            return base.OnMouseDown(buttons, point);
        }
        return false;
    }
}
#endregion class NavBarFloatie
