using C1.Win.GaldaZo;
using System.Windows.Forms;

/// <summary>
/// Provides extended functionality for the Control class.
/// </summary>
internal static class FocusNavigator
{
	/// <summary>
	/// Selects the first child Control which is on the Tab order and allows to be Selected (if such existed)
	/// </summary>
	/// <param name="c">The control to find the next control on the tab order.</param>
	/// <param name="bForward">if false, selects the previous control on the tab order</param>
	/// <returns>True if control was selected, false if not.</returns>
	public static bool MoveFocusNext(this Control c, bool bForward)
	{
		// use the form to hack past the restriction of SelectNextControl...
		// e.g. if there are two forms open, we need to find the next control that goes past from one form to the other.
		if (c.Focused)
		{
			// The walk starts at the focused control itself and then climbs one container per
			// pass. After each pass, ctl becomes the container that was just searched, so every
			// outer pass looks one level higher in the tree. The loop ends when a control has no
			// parent, or when its parent returns no ContainerControl. If the control is not
			// focused, nothing is tried and the method returns false.
			Control ctl= c;
			// Inside the loop condition, this variable is assigned the container of the current
			// ctl. It keeps that value for the body of the same pass, where it is tested as a form
			// or as a plain container. A null result ends the walk before the body runs, so the
			// body never sees a null container.
			ContainerControl cc = null;
			// GetContainerControl can return a form as well as a plain container. That is why the
			// loop body branches on whether cc is a Form. The call is made on ctl's parent and not
			// on ctl, so each pass moves strictly upward and the walk cannot return the same
			// container twice in a row.
			while (ctl.Parent != null && (cc = ctl.Parent.GetContainerControl() as ContainerControl) != null)
			{
				// For a form, the search runs twice. The first search starts from the active
				// control and keeps wrapping off. The second starts from null with wrapping on,
				// but only for an MDI child or a form that has no parent form. A form nested
				// inside another form skips the second search. Its wrap is left to an outer pass
				// of the loop, which reaches the enclosing form.
				if (cc is Form)
				{
					// first try the next control(s) in the focus list within the active control
					if (cc.SelectNextControl(cc.ActiveControl, bForward, true, true, false))
						return true;

					// if there is nothing in its focus list, then try what doesn't have focus.  This will get us onto the
					//  next form in its list,		if there are multiple ones - otherwise, we'll just get out to the control itself
					// If we're a child of another form, don't search them, because that would be ridiculous/wrong GetContainerControl already did that for us.
					if ((((cc as Form).IsMdiChild) || (cc.ParentForm == null)) && (cc.SelectNextControl(null, bForward, true, true, false)))
						return true;
				}
				else
				{
					// If we're not a form, we might as well check, etc...
					if (cc.SelectNextControl(cc.ActiveControl, bForward, true, true, false))
						return true;
				}
				// Moving up to the container means the next pass searches its parent's container.
				// This lets focus leave a nested panel that has run out of tab stops and continue
				// in the enclosing level, instead of stopping at the edge of the panel.
				ctl = cc;
			}
		}
					
		// Reached when the control is not focused, or when every container up the chain reports
		// that it found no next control. The caller gets false, and focus is left wherever it was
		// before the call.
		return false;
	}
}
