using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.CalviNix 
{
	/// <summary>
	/// Represents a command with a sub-menu (collection of command links) which can also be used as
	/// a context menu.
	/// </summary>
	[ToolboxBitmap(typeof(C1ContextMenu), "C1ContextMenu.bmp")]
	[ToolboxItem(true), DesignTimeVisible(true)]
  [App.Util.Localization.C1Description("C1ContextMenu", "Command with a sub-menu (collection of command links) which can also be used as a context menu.")]
	[Designer(typeof(Design.CalviNixMenuDesigner))]
	public class C1ContextMenu : CalviNixMenu
	{
    //---------------------------------------------------------------
    // private vars:
    Control m_contextControl = null;
    
    /// <summary>
    /// Displays the context menu at the specified location.
    /// </summary>
    /// <param name="control">Control to which menu is being shown.  It is used to manage
    /// associated ActionContext and for menus without items given focus - to give focus back
    /// to the owner when the menu is dismissed.</param>
    /// <param name="pt">The location at which to display the context menu.</param>
    public void ShowContextMenu(Control control, Point pt)
		{
      // A hidden or disabled menu never opens and leaves the previously recorded control and
      // master form untouched.
      if (!Visible || !Enabled)
        return;
      // Recorded before the popup opens so ContextControl reports the control the menu was shown
      // for; null is allowed.
      m_contextControl = control;
      if (control is Form)
      {
        // A form is its own master; the point arrives in the form's client coordinates and is
        // converted to screen coordinates.
        m_masterForm = control as Form;
        pt = control.PointToScreen(pt);
      }
      else if (control != null)
      {
        // For any other control the top-level control becomes the master form, and the point is
        // likewise converted from client to screen coordinates.
        m_masterForm = ControlUtils.FindTopLevelControl(control);
        pt = control.PointToScreen(pt);
      }
      else
        m_masterForm = null;

      // A zero-size link at the screen point anchors the popup, so the menu opens exactly at pt.
      CalviNixLink link = new CalviNixLink(this);
      link.SetBounds(new Rectangle(pt, Size.Empty));
      // The context is set before selecting the link, so the opened menu can see the originating
      // control and point.
      PopupStack.Instance.Context = new ContextInfo(control, pt);
      associatedMenuCleanup();
			((IBarHost)this).SelectLink(null, link);
		}
    
    /// <summary>
    /// Detaches this context menu from the owner's commands that still refer to it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only explicit disposal detaches commands; the property is set through TypeDescriptor so
      // the change goes through the component's property descriptor rather than a direct field
      // write.
      if (disposing && Owner != null)
      {
        // check whether it is still associated with this context menu:
        for (int i = 0; i < Owner.Commands.Count; i++)
        {
          CalviNix cmd = Owner.Commands[i];
          if (cmd.C1ContextMenu == this)
            TypeDescriptor.GetProperties(cmd)["C1ContextMenu"]
              .SetValue(cmd, null);
        }
      }
      base.Dispose (disposing);
    }

    #region Internal Properties

    internal Control ContextControl
    {
      get{return m_contextControl;}
    }

    #endregion Internal Properties

    #region Overrides for non-effective at runtime properties:
    /// <include file='CalviNix.xml' path='doc/members[@name="Select"]/*' />
    [Browsable(false)]
    public new event EventHandler Select
    {
      add { base.Select += value;}
      remove { base.Select -= value;}
    }
    #endregion

    /// <summary>Raises the BackColorChanged event.</summary>
    protected override void OnBackColorChanged(EventArgs e)
    {
      base.OnBackColorChanged (e);
      // Item colors are refreshed after the base handler so they follow the newly applied look.
      ApplyItemMenuColors();
    }
    /// <summary>Raises the ForeColorChanged event.</summary>
    protected override void OnForeColorChanged(EventArgs e)
    {
      base.OnForeColorChanged (e);
      ApplyItemMenuColors();
    }
    /// <summary>Raises the BackHiColorChanged event.</summary>
    protected override void OnBackHiColorChanged(EventArgs e)
    {
      base.OnBackHiColorChanged (e);
      ApplyItemMenuColors();
    }
    /// <summary>Raises the ForeHiColorChanged event.</summary>
    protected override void OnForeHiColorChanged(EventArgs e)
    {
      base.OnForeHiColorChanged (e);
      ApplyItemMenuColors();
    }
    /// <summary>Raises the BackgroundImageChanged event.</summary>
    protected override void OnBackgroundImageChanged(EventArgs e)
    {
      base.OnBackgroundImageChanged (e);
      ApplyItemMenuColors();
    }
	}
}
