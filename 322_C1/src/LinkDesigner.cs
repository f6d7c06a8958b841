/*
 * Provides the design-time adorner drawn over a single command link on a bar or menu, plus a timed
 * hover tip painted directly onto the designer's adorner window. The adorner computes its bounds
 * from the link's position on the bar control and passes mouse presses on to the bar's design-time
 * handling. Before its floating toolbar shows, it closes the bar's own floatie and selects the
 * link. The toolbar's buttons insert or remove links, open property drop-downs for the link and
 * its command, or change the linked command. The command-properties button is re-enabled whenever
 * the link's command changes. The tooltip alternates a short delay before painting with a long
 * delay before erasing, both driven by one timer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Design.Floaties;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;

/// <summary>
/// This class handles the floating toolbar which appears next to a command link at design time.
/// </summary>
internal class CommandLinkAdorner : PopupGlyph, IDesignedComponentHost
{
	/// <summary>
	/// The bar that owns the link, captured once at construction and used for mouse handling,
	/// floatie closing and selection.
	/// </summary>
	private IBarInternal _bsite;
	private CalviNixLink _link;
    private bool _isMenu;
         
    public CommandLinkAdorner(CalviNixLink link, IBarDesignerHost host, GlyphController controller)
        : base(host, controller)
	{
		_link = link;
        _bsite = _link.Bar;
		// Chooses which main floatie OnFloatieShowing closes: the menu popup's or the root bar
		// designer's.
		_isMenu = _bsite is CalviNixMenu;         
        // Keeps the command-properties button's enabled state in step with the link's command.
        _link.CommandChanged += new EventHandler(OnCheckCommandState);
	}

    Control IDesignedComponentHost.LogicalParent
    {
        get
        {
            // A toolbar or main menu at the top of the bar chain is itself the logical parent. Any
            // other bar reports the control that owns its command holder.
            IBarInternal root = _bsite.TopBar;
            if ((root is C1ToolBar) || (root is C1MainMenu))
                return root as Control;

            return _bsite.CommandHolder.Owner;
        }
    }

    IComponent IDesignedComponentHost.DesignedComponent
    {
        get
        {
            return _bsite as IComponent;
        }
    }

    /// <summary>
    /// Gets current CalviNixLink.
    /// </summary>
    public CalviNixLink CommandLink
    {
        get
        {
            return _link;
        }
    }

    #region too

    /// <summary>
    /// The single hit area is the whole visible link rectangle. When Bounds is empty, the glyph has
    /// nothing to hit.
    /// </summary>
    protected override Rectangle[] ComputeHitAreas()
    {
        return new Rectangle[] { Bounds };
    }

    public override Rectangle Bounds
    {
        get
        {
            // Link bounds are relative to the bar control, so adding the control's Left and Top
            // gives a rectangle in the parent's client space. The glyph appears only when that
            // rectangle lies wholly inside the parent's client area; otherwise it gets
            // Rectangle.Empty. Example: a link at (10,5,40,20) on a bar at (100,50) becomes
            // (110,55,40,20). For a bar with no control, the menu form is the parent and the
            // bounds are compared unshifted.
            if (_link != null)
            {
                Rectangle innerBounds = _link.Bounds;
                Rectangle r = innerBounds;
                Control parent=null;

                if (_link.Bar != null && (_link.Bar as IC1StyledControl).Control != null)
                {
                    parent = (_link.Bar as IC1StyledControl).Control.Parent;

                    r.X += (_link.Bar as IC1StyledControl).Control.Left;
                    r.Y += (_link.Bar as IC1StyledControl).Control.Top;                            
                }
                else if (_link.Bar.MenuForm != null)
                    parent = _link.Bar.MenuForm;

                if (parent != null)
                {
                    if (parent.ClientRectangle.Contains(r))
                        return ToAdornerRect(innerBounds);
                }
            }

            return Rectangle.Empty;
        }
    }

    protected override Point FloatiePosition
    {
        get
        {
            Point anchor = base.FloatiePosition;
            // Moves the floatie down by the link's height so it sits below the link. An empty
            // anchor is returned unchanged.
            if (!anchor.IsEmpty)
            {
                anchor.Offset(0, _link.Bounds.Height);
            }
            return anchor;
        }
    }

    /// <summary>
    /// Gets and sets the selection text.
    /// </summary>
    public override string HintText
    {
        get
        {
            // Example: a link sited as link1 shows "link1 - " followed by its type name, while an
            // unsited link shows only the type name. The setter ignores assignments.
            if (_link.Site != null)
                return _link.Site.Name + " - " + _link.GetType().Name;
            return _link.GetType().Name;
        }
        set
        {
        }
    }

    public override bool OnMouseDown(MouseButtons button, Point pt)
    {
        // The adorner point goes to screen coordinates and then to the host control's client
        // coordinates, and is passed on as a one-click MouseEventArgs. Returning true marks the
        // press as handled.
        if (HostControl != null)
        {
            Point pt1 = AdornerPointToScreen(pt);
            pt1 = HostControl.PointToClient(pt1);
            DesignHelper.HandleBarMouseDown(_bsite, new MouseEventArgs(button, 1, pt1.X, pt1.Y, 0));
            return true;
        }
        return base.OnMouseDown(button, pt);
    }  

    #endregion

    #region too floatie

    protected override void OnFloatieShowing()
    {
        IBarInternal b;
        // Only one floatie stays open: the bar's own main floatie is closed before this link's
        // floatie appears.
        if (_isMenu)
        {
            MenuPopupDesign popup = ((MenuCommandAddIn)(_bsite.BarAddIn)).MenuPopup as MenuPopupDesign;
            if (popup != null && popup.MainFloatie != null)
            {
                popup.MainFloatie.IsOpen = false;
            }
        }
        else
        {
            RootBarDesigner rbd = RootBarDesigner.GetBarDesigner(_bsite);
            if (rbd != null && rbd.MainFloatie != null)
            {
                rbd.MainFloatie.IsOpen = false;
            }
        }

		// Makes the link the bar add-in's current item before the selection check below.
		_bsite.BarAddIn.SetCurrentItem(_link);

		// Keep the link selected.
		if (_bsite.Site!=null)
		{
			CalviNixLink link = DesignHelper.GetSelectedLink(_bsite.Site, out b);

			// Reselects only when the selection is on this same bar but on another link. A
			// selection on a different bar is left alone.
			if(_bsite == b && link != _link)
				_bsite.BarDesigner.Select(_link);
		}
        base.OnFloatieShowing();
	}

    protected override void OnFloatieHidden()
    {
        base.OnFloatieHidden();
    }

    protected override PopupFloatie CreatePopup()
    {
        // Button order on the floatie is insert, remove, link properties, command properties,
        // change command.
        PopupFloatie fl = new PopupFloatie(this);

        ToolStripButton btnInsert = new ToolStripButton();
        btnInsert.Image = ImageStore.NewLink;
        btnInsert.Click += new EventHandler(OnInsertGroup);
        btnInsert.ToolTipText = DesignStrings.InsertCmdLinkTip;
        fl.Items.Add(btnInsert);

        IDesigner d = DesignHelper.GetComponentDesigner(_link);
        // The remove button is added only when the link's designer reports it as not inherited.
        // With no designer, or any other inheritance level, the floatie has no remove button.
        if (d is IInheritanceInfo && (((IInheritanceInfo)d).InheritanceAttribute == InheritanceAttribute.NotInherited))
        { 
            ToolStripButton btnRemove = new ToolStripButton();
            btnRemove.Image = ImageStore.DelLink;
            btnRemove.ToolTipText = DesignStrings.DeleteCmdLinkTip;
            btnRemove.Click += new EventHandler(OnRemoveGroup);
            fl.Items.Add(btnRemove);
        }

        ToolStripButton btnGroupProps = new ToolStripButton();
        btnGroupProps.Image = ImageStore.LinkProp;
        btnGroupProps.Click += new EventHandler(OnGroupProps);
        btnGroupProps.ToolTipText = DesignStrings.EditCmdLinkPropsTip;
        fl.Items.Add(btnGroupProps);

        ToolStripButton btnEditCommandProps = new ToolStripButton();
        // The name lets OnCheckCommandState find this button again after the command changes.
        btnEditCommandProps.Name = "btnEditCommandProps";
        btnEditCommandProps.Image = ImageStore.CommandProp;
        btnEditCommandProps.Click += new EventHandler(OnCommandProps);
        btnEditCommandProps.ToolTipText = DesignStrings.EditCmdPropsTip;
        // Command properties can be edited only when a real command is linked; CalviNix.Empty
        // counts as none.
        btnEditCommandProps.Enabled = _link.Command != null && _link.Command != CalviNix.Empty;

        fl.Items.Add(btnEditCommandProps);

        ToolStripButton btnSelectCommand = new ToolStripButton();
        btnSelectCommand.Image = ImageStore.LinkCommand;
        btnSelectCommand.Click += new EventHandler(OnSelectCommand);
        btnSelectCommand.ToolTipText = DesignStrings.ChangeLinkedCmdTip;
        fl.Items.Add(btnSelectCommand);

        return fl;
    }
           
    private void OnInsertGroup(object sender, EventArgs e)
    {            
        // Both are closed first, so the insert starts with no tool window or floatie open.
        Controller.CloseToolWindows();
        Popup.Hide();
       
		if(_link != null)
			DesignHelper.InsertCommandLink(_link.Bar, _link, true, null, null, null, DesignStrings.DsgnVerbInsert, null);					        
	}
    
    private void OnRemoveGroup(object sender, EventArgs e)
    {
        Controller.CloseToolWindows();
        Popup.Hide();
        if (_link != null)
            DesignHelper.RemoveCommandLink(_link.Bar, _link, DesignStrings.DsgnVerbRemoveLink);
    }
     
    private void OnGroupProps(object sender, EventArgs e)
    {
        // Shows the link properties form as a drop-down anchored at the clicked button.
        Controller.ShowFloatieDropDown(this, Popup, sender as ToolStripItem, new CommandLinkPropsForm(_link));
    }

    private void OnCommandProps(object sender, EventArgs e)
    {
        // The form receives the link, not its command. It is reachable only while the button is
        // enabled, that is, while a real command is linked.
        Controller.ShowFloatieDropDown(this, Popup, sender as ToolStripItem, new CommandPropsForm(_link));
    }

    private void OnSelectCommand(object sender, EventArgs e)
    {
        Controller.CloseToolWindows();
        if (Popup != null)
            Popup.Hide();
        DesignHelper.EditLink(_link);
    }

    /// <summary>
    /// Runs on the link's CommandChanged event. It repeats the enabled test used in CreatePopup,
    /// then redraws the glyphs. With no popup built yet, only the redraw happens.
    /// </summary>
    private void OnCheckCommandState(object sender, EventArgs e)
    {
        if (Popup != null)
        {
            ToolStripItem btnEdit = Popup.Items["btnEditCommandProps"];
            if (btnEdit != null)
            {
                btnEdit.Enabled = ((_link.Command != null) && (_link.Command != CalviNix.Empty));
            }
        }
        if (Controller != null)
             Controller.RefreshGlyphs();
    }
    #endregion
}   
 

/// <summary>
/// Paints a tip at the mouse position on the adorner window after a short delay and erases it after
/// a long one. One timer alternates between the two states.
/// </summary>
internal class HoverTooltip : IDisposable
{
    private Timer _timer; 
    /// <summary>
    /// Adorner-window rectangle of the tip currently painted. Empty means nothing is on screen.
    /// </summary>
    private Rectangle _textRec = Rectangle.Empty;
    private string _selText= string.Empty;	
    private GlyphController _designer;

	/// <summary>
	/// Milliseconds from a text change to painting the tip.
	/// </summary>
	private const int Short_Interval = 300;
    /// <summary>
    /// Milliseconds a painted tip stays before the next tick erases it.
    /// </summary>
    private const int Long_Interval = 3000;
	       
    public HoverTooltip(GlyphController designer)
	{
        _designer = designer;
		_timer = new Timer();
        _timer.Interval = Short_Interval;
        _timer.Tick += new EventHandler(OnTimerTick);
	}

	public void Dispose() 
	{
		if (_timer != null)
		{
            _timer.Stop();     
			_timer.Dispose();
            _timer = null;
		}
	}

    public string TipText
    {
        get
        {
            return _selText;
        }
        set
        {
            // A new text erases any painted tip and restarts the short delay. Setting the same
            // text leaves the timer untouched.
            if (_selText != value)
            {
                _timer.Stop();
                _selText = value;

                if (!_textRec.IsEmpty)
                {
                    _designer.HostBehaviorService.Invalidate(_textRec);
                    _textRec = Rectangle.Empty;
                }

                _timer.Interval = Short_Interval;
                _timer.Start();
            }
        }
    }

    private void OnTimerTick(object sender, EventArgs e)
	{
        // With a tip on screen, the tick invalidates that area and stops the timer; otherwise it
        // paints the current text and arms the long delay. With empty text and nothing painted,
        // the tick does nothing and the timer keeps running at its current interval.
        if (!_textRec.IsEmpty)
        {
            _designer.HostBehaviorService.Invalidate(_textRec);
            _textRec = Rectangle.Empty;
            _timer.Stop();
        }
        else if (!string.IsNullOrEmpty(_selText))
        {
            try
            {
                Graphics mg = _designer.HostBehaviorService.AdornerWindowGraphics;
                Font f = Control.DefaultFont;

                Point cursorPosition = Cursor.Position ;
                // Calculate the fire size
                Size textSize = Size.Round(mg.MeasureString(_selText, f));
                // The tip starts three quarters of a cursor height below the pointer, for example
                // 24 pixels for a 32-pixel cursor. Inflate then adds 2 pixels on every side, so a
                // 100 by 15 text gives a 104 by 19 box.
                _textRec = new Rectangle(cursorPosition.X, cursorPosition.Y + 3 * Cursor.Current.Size.Height / 4, textSize.Width, textSize.Height);
                _textRec.Inflate(2, 2);

                // Compute the visible area of the adorner window, so that the firetip stays entirely visible on screen
                cursorPosition = _textRec.Location;
                RectangleF visibleUIArea = mg.VisibleClipBounds;

                // Convert the bounds to screen coordinates, and make sure we stay within view
                cursorPosition = _designer.HostBehaviorService.ScreenToAdornerWindow(cursorPosition);
                _textRec.Location = cursorPosition;
                if (_textRec.Right > visibleUIArea.Right)
                {
                    // pushing the text to the left so that it stays entirely visible on screen
                    cursorPosition.X = (int)visibleUIArea.Right - _textRec.Width;
                }
                else if (_textRec.Left < visibleUIArea.Left)
                {
                    // pushing the text to the right so that it stays entirely visible on screen
                    cursorPosition.X = (int)visibleUIArea.Left;
                }
                if (_textRec.Bottom > visibleUIArea.Bottom)
                {
                    cursorPosition.Y = (int)visibleUIArea.Bottom - _textRec.Height;
                }
                else if (_textRec.Top < visibleUIArea.Top)
                {
                    cursorPosition.Y = (int)visibleUIArea.Top;
                }
                _textRec.Location = cursorPosition;

                // Paint back ground text
                GraphicsHelpers.DrawRoundedRectangle(mg, SystemBrushes.Info, SystemPens.InfoText, _textRec, 3);

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                mg.DrawString(_selText, f, System.Drawing.SystemBrushes.InfoText, _textRec, sf);

                // Grows the stored rectangle by one pixel each way so the later Invalidate also
                // covers the outline's right and bottom edge.
                _textRec.Width += 1;
                _textRec.Height += 1;
                sf.Dispose();
            }
            catch
            { }

            // Drawing errors are swallowed and the long delay is armed either way, so the next
            // tick erases whatever rectangle was stored in _textRec.
            _timer.Interval = Long_Interval;
            _timer.Start();
        }
    }
}
