/*
 * Abstract base for one editor row: a dock panel that can hold a drag button in a left row panel
 * and a remove button in a right row panel. Each button exists only if a subclass calls
 * BuildDragButton or BuildRemoveButton. Each button gets a named Style. UpdateStyle matches that
 * Name and draws the glyph through the owning FilterNodePresenter, using theme colors from
 * GetRemoveGlyphStyle and GetDragGlyphStyle. Clicking the remove button raises ItemClosed for a
 * listener to act on.
 */
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using System;
using System.Windows.Forms;

internal abstract class EditorItemPanel : DockPanel
{
    private ButtonElement _removeButton;
    private readonly RowPanel _rightPanel;
    private ButtonElement _dragButton;
    private readonly RowPanel _leftPanel;
    public event EventHandler ItemClosed;
    public abstract void ApplyTheme(FilterEditorTheme theme);


    /// <summary>
    /// Both row panels are created here, but only the Build methods add them to the layout. A
    /// subclass that skips one leaves that side empty.
    /// </summary>
    public EditorItemPanel()
    {
        this.HitTestable = true;
        Style = new Style();

        _rightPanel = new RowPanel()
        {
            Style = new Style()
            {
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center
            }
        };

        _leftPanel = new RowPanel()
        {
            Style = new Style()
            {
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center
            }
        };
    }

    /// <summary>
    /// The Name "DragButton" is what UpdateStyle and FilterTreeView.OnMouseMove match to recognise
    /// this button.
    /// </summary>
    protected void BuildDragButton()
    {
        _dragButton = new ButtonElement()
        {
            Style = new Style(this)
            {
                Name = "DragButton",
                BackImageAlignment = ImageAlignment.CenterCenter,
                BackImageScaling = ImageScaling.Stretch,
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
                Cursor = Cursors.Hand
            },
            Size = DpiScaling.ScaleSize(new System.Drawing.Size(11, 18))
        };

        ((RowPanel)_leftPanel).Children.Add(_dragButton);
        AddChild(_leftPanel, DockStyle.Left);
    }

    /// <summary>
    /// The Name "RemoveButton" routes this button's drawing through the remove branch of
    /// UpdateStyle.
    /// </summary>
    protected void BuildRemoveButton()
    {
        _removeButton = new ButtonElement()
        {
            Style = new Style(this)
            {
                Name = "RemoveButton",
                BackImageAlignment = ImageAlignment.CenterCenter,
                BackImageScaling = ImageScaling.Stretch,
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center
            },
            Size = DpiScaling.ScaleSize(new System.Drawing.Size(18, 18))
        };

		_removeButton.Click += (object s, EventArgs e) => 
		{
			ItemClosed?.Invoke(this, EventArgs.Empty);
		};

		((RowPanel)_rightPanel).Children.Add(_removeButton);
        AddChild(_rightPanel, DockStyle.Right);
    }

    /// <summary>
    /// Subclasses that build the remove button override this. UpdateStyle reads Pressed, Hot and
    /// the base colors from the result with no null check.
    /// </summary>
    protected virtual BaseItemStyle GetRemoveGlyphStyle()
    {
        return null;
    }

    protected virtual BaseItemStyle GetDragGlyphStyle()
    {
        return null;
    }

    /// <summary>
    /// Valid only after BuildRemoveButton; before that call _removeButton is null.
    /// </summary>
    public void HideRemoveButton()
    {
        _removeButton.Visible = false;
    }

    /// <summary>
    /// The null check lets this be called on rows that were built without a drag button.
    /// </summary>
    public void SetDragButtonVisible(bool visibility)
    {
        if (_dragButton != null)
        {
            _dragButton.Visible = visibility;
        }
	}

	protected FilterNodePresenter OwnerElement
	{ 
		get
		{
			// Searches up the parent chain and returns null when the panel is not inside a
			// FilterNodePresenter.
			return (FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter));
		}
	}

	protected override bool UpdateStyle(DynamicStyle style, Element element)
	{
		if (style.Name == "RemoveButton")
		{
			BaseItemStyle glyph = GetRemoveGlyphStyle();
			FilterNodePresenter ownerPanel = OwnerElement;

			// Pressed is tested before hot, so a button that is both pressed and hovered shows the
			// pressed colors.
			if (element.IsPressed)
			{
				style.BackImage = ownerPanel.GetImage(Glyphs.RemoveExpression, glyph.Pressed.BackColor, glyph.Pressed.BorderColor, glyph.Pressed.ForeColor, GlyphSize.Small);
			}
			else if (element.IsHot)
			{
				style.BackImage = ownerPanel.GetImage(Glyphs.RemoveExpression, glyph.Hot.BackColor, glyph.Hot.BorderColor, glyph.Hot.ForeColor, GlyphSize.Small);
			}
			else
			{
				style.BackImage = ownerPanel.GetImage(Glyphs.RemoveExpression, glyph.BackColor, glyph.BorderColor, glyph.ForeColor, GlyphSize.Small);
			}

			return true;
		}

		if (style.Name == "DragButton")
		{
			// IsHot here is the row's own hover state, not the button's. The drag glyph image is
			// assigned only while the pointer is over the row.
			if (IsHot)
			{
				BaseItemStyle glyph = GetDragGlyphStyle();
				FilterNodePresenter ownerPanel = OwnerElement;

				if (element.IsPressed)
				{
					style.BackImage = ownerPanel.GetImage(Glyphs.DragExpression, glyph.Pressed.BackColor, glyph.Pressed.BorderColor, glyph.Pressed.ForeColor, GlyphSize.Small);
				}
				else if (element.IsHot)
				{
					style.BackImage = ownerPanel.GetImage(Glyphs.DragExpression, glyph.Hot.BackColor, glyph.Hot.BorderColor, glyph.Hot.ForeColor, GlyphSize.Small);
				}
				else
				{
					style.BackImage = ownerPanel.GetImage(Glyphs.DragExpression, glyph.BackColor, glyph.BorderColor, glyph.ForeColor, GlyphSize.Small);
				}
			}

			// Returning true for both names skips base.UpdateStyle for these two buttons, even
			// when no image was assigned.
			return true;
		}

		return base.UpdateStyle(style, element);
	}
}
