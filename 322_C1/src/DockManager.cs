using System.Collections;
using System.Windows.Forms;
using C1.Win.CalviNix;

/// <summary>
/// Keeps two hashtables in step: dock to a stack of hosts, and host to dock. A host belongs to at
/// most one dock.
/// </summary>
internal class DockManager
{	
	// This method should be called when floating the bar when mousedown
	public void Register(CalviNixDock dock, DockHost form)
	{
		// remove if it already exists
		Unregister(form);

		// build the hash table of floating window's stack 
		C1Stack stack = _floattoforms[dock] as C1Stack;
		if (stack == null)
		{
			stack = new C1Stack();
			_floattoforms.Add(dock, stack);
		}
		stack.Push(form);
		_formtofloat.Add(form, dock);
	}

	// This method should be called when dockform is closed
	// it will remove the form
	public void Unregister(DockHost form)
	{
		// The Hashtable indexer returns null for a missing key, so unregistering an unknown host
		// does nothing.
		CalviNixDock dock = _formtofloat[form] as CalviNixDock;
		if (dock != null)
		{
			(_floattoforms[dock] as C1Stack).Remove(form);
			_formtofloat.Remove(form);
		}
	}

	// This method should be called when dock is destroyed
	// it will remove the form and dock
	public void ClearDock(CalviNixDock dock)
	{
		C1Stack stack =  _floattoforms[dock] as C1Stack;
		if (stack != null)
		{
			// Reverse entries are removed before the stack is cleared.
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				DockHost f = (DockHost)stack[i];
				_formtofloat.Remove(f);					
			}

			stack.Clear();
			_floattoforms.Remove(dock);
		}
	}

	// get the form collection that is managed by this dock
	public C1Stack GetDockControls(CalviNixDock dock)
	{
		C1Stack ret = new C1Stack();
		C1Stack stack = _floattoforms[dock] as C1Stack;
		if (stack == null)
			return ret;

		// Hosts without a child control are skipped.
		foreach (DockHost form in stack)
			if (form.Controls.Count > 0)
				ret.Push(form.Controls[0]);

		return ret;
	}

	// get the controls of the floating windows owned by this form
	public C1Stack GetFormControls(Form form)
	{
		C1Stack ret = new C1Stack();
		foreach (DockHost f in _formtofloat.Keys)
			if (f.ParentForm == form && f.Controls.Count > 0)
				ret.Push(f.Controls[0]);

		return ret;
	}

	Hashtable _floattoforms = new Hashtable();
	Hashtable _formtofloat = new Hashtable();
}
