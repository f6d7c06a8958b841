/*
 * Makes an enum-typed property of a control follow an ambient value taken from its parent chain.
 * _hierarchy holds the control at index 0 and each ancestor above it. Every entry is hooked for
 * ParentChanged and for change notifications of the property, and the chain is rebuilt whenever a
 * parent changes. The nearest ancestor that supplies a usable value wins; next comes the ambient
 * root source the control names, and failing both the property is reset. A change raised by the
 * control itself turns following off until Refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

internal class ControlAmbientBinding: IDisposable
{
	private string _propertyName = string.Empty;
	private List<Control> _hierarchy = new List<Control>();
	private Component _actualSource;
	private bool _updating;
	private bool _canRestore;
	/// <summary>
	/// Set at the start of Dispose so that handlers raised during teardown, along with
	/// InitHierarchy, GetActualAmbientRootSource and RestorePropertyValue, return early.
	/// </summary>
	private bool _disposing;

	public ControlAmbientBinding(Control c, string propertyName)
	{
		_propertyName = propertyName;

		_hierarchy.Add(c);
		c.ParentChanged += new EventHandler(ParentChangedHandler);
		InitHierarchy();
		AddEventHandler(c);
	}

	public void Refresh()
	{
		if (!_updating)
		{
			_canRestore = false;
			RestorePropertyValue();
		}
	}

	public bool IsEnabled
	{
		get
		{
			return !_canRestore;
		}
	}

	private void RestorePropertyValue()
	{
		if (_canRestore || _disposing)
			return;
		_updating = true;
		try
		{
			bool b = false;
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_hierarchy[0])[_propertyName];
			PropertyInfo pi = _hierarchy[0].GetType().GetProperty(_propertyName);
			object val = null;
			// Starts at 1 to skip the control itself, and stops at the first ancestor whose value
			// was applied.
			for (int i = 1; i < _hierarchy.Count && b == false; i++)
			{
				try
				{
					// An ancestor's public IC1GetAmbientValue(string) method takes precedence over
					// a same-named property on it.
					MethodInfo mi = _hierarchy[i].GetType().GetMethod("IC1GetAmbientValue", new Type[] { typeof(string) });
					if (mi != null)
					{
						val = mi.Invoke(_hierarchy[i], new object[] { _propertyName });
					}
					else
					{
						PropertyDescriptor propParent
							= TypeDescriptor.GetProperties(_hierarchy[i])[_propertyName];
						if (propParent != null)
							val = propParent.GetValue(_hierarchy[i]);
					}
					if (val != null)
					{
						string s = val.ToString();
						// The text is checked against the target enum's names, ignoring case; a
						// value that matches none is skipped and the walk goes on.
						if (CompareString(prop.PropertyType, s))
						{
							val = Enum.Parse(prop.PropertyType, s);
							pi.SetValue(_hierarchy[0], val, null);
							b = true;
						}
					}
				}
				catch
				{
				}
			}
			if (!b && _actualSource != null)
			{
				try
				{
					val = GetActualSourceValue();
					if (val != null)
					{
						val = Enum.Parse(prop.PropertyType, val.ToString());
						pi.SetValue(_hierarchy[0], val, null);
						b = true;
					}
				}
				catch
				{
				}
			}
			
			// Resets only when the property holds a non-default value, so a control already at its
			// default is left alone.
			if (!b && prop.ShouldSerializeValue(_hierarchy[0]))
			{
				_canRestore = true;
				prop.ResetValue(_hierarchy[0]);
				_canRestore = false;
			}

		}
		finally
		{
			_updating = false;
		}
	}

	/// <summary>
	/// Case-insensitive test of whether s names a member of enumType: for an enum with Red and
	/// Blue, blue gives true and Green gives false.
	/// </summary>
	private bool CompareString(Type enumType, string s)
	{
		string[] names = Enum.GetNames(enumType);
		foreach (string name in names)
		{
			if (string.Compare(s, name, true) == 0)
				return true;
		}
		return false;
	}
	#region Get/Set values
	private Component GetActualAmbientRootSource()
	{
		if (_disposing)
			return null;

		Component source = null;
		MethodInfo mi = _hierarchy[0].GetType().GetMethod("IC1GetAmbientRootSource", new Type[] { typeof(string) });
		if (mi != null)
		{
			source = mi.Invoke(_hierarchy[0], new object[] { _propertyName }) as Component;
			if (source != null)
			{
				return source;
			}
		}
		return null;
	}

	private object GetActualSourceValue()
	{
		if (_actualSource != null)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_actualSource)[_propertyName];
			if (prop != null)
			{
				return prop.GetValue(_actualSource);
			}
		}
		return null;
	}
	#endregion


	#region handle notification 
	private void AddEventHandler(Component c)
	{
		EventInfo ei = c.GetType().GetEvent(_propertyName + "Changed");
		if (ei != null)
		{
			ei.AddEventHandler(c, new EventHandler(HandleSourceChanged));
		}
		else
		{
			INotifyPropertyChanged npc = (object)c as INotifyPropertyChanged;
			if (npc != null)
			{
				npc.PropertyChanged += this.HandlePropertyChanged;
			}
		}
		// Also hooks a non-public instance event named after the property plus ChangedInternal by
		// invoking its add accessor, which may itself be non-public.
		ei = c.GetType().GetEvent(_propertyName + "ChangedInternal", BindingFlags.NonPublic | BindingFlags.Instance);
		if (ei != null)
		{
			MethodInfo mi = ei.GetAddMethod(true);
			mi.Invoke(c, new object[] { new EventHandler(HandleSourceChanged) });
		}
	}

	private void RemoveEventHandler(Component c)
	{
		EventInfo ei = c.GetType().GetEvent(_propertyName + "Changed");
		if (ei != null)
		{
			ei.RemoveEventHandler(c, new EventHandler(HandleSourceChanged));
		}
		else
		{
			INotifyPropertyChanged npc = (object)c as INotifyPropertyChanged;
			if (npc != null)
			{
				npc.PropertyChanged -= this.HandlePropertyChanged;
			}
		}
		ei = c.GetType().GetEvent(_propertyName + "ChangedInternal", BindingFlags.NonPublic | BindingFlags.Instance);
		if (ei != null)
		{
			MethodInfo mi = ei.GetRemoveMethod(true);
			mi.Invoke(c, new object[] { new EventHandler(HandleSourceChanged) });
		}
	}

	private bool InitHierarchy()
	{
		if (_disposing)
			return false;

		bool b = false;

		// Finds the first link where the recorded ancestor is no longer the previous entry's
		// Parent, then drops that entry and everything above it, unhooking each; index 0 is never
		// removed. For [control, panelA, form], moving the control to panelB removes panelA and
		// form, and the loop below adds panelB and form back.
		for (int i = 1; i < _hierarchy.Count; i++)
		{
			if (!object.ReferenceEquals(_hierarchy[i - 1].Parent, _hierarchy[i]))
			{
				for (int j = i; j < _hierarchy.Count; j++)
				{
					RemoveEventHandler(_hierarchy[j]);
					_hierarchy[j].ParentChanged -= ParentChangedHandler;
				}
				_hierarchy.RemoveRange(i, _hierarchy.Count - i);
				b = true;
				break;
			}
		}
		Control control = _hierarchy[_hierarchy.Count - 1].Parent;
		while (control != null)
		{
			control.ParentChanged += new EventHandler(ParentChangedHandler);
			AddEventHandler(control);
			_hierarchy.Add(control);
			b = true;
			control = control.Parent;
		}

		// UpdateAmbientRoot is the left operand, so it runs even when the chain changed. The
		// result is true if the chain changed or a root source was present before or after.
		return UpdateAmbientRoot() || b;
	}

	internal bool UpdateAmbientRoot()
	{
		bool b = false;
		if (_actualSource != null)
		{
			RemoveEventHandler(_actualSource);
			b = true;
		}
		_actualSource = GetActualAmbientRootSource();
		if (_actualSource != null)
		{
			AddEventHandler(_actualSource);
			b = true;
		}
		return b;
	}

	private void ParentChangedHandler(object s, EventArgs e)
	{
		if (InitHierarchy())
			RestorePropertyValue();
	}


	private void HandleSourceChanged(object sender, EventArgs e)
	{
		if (_updating)
		{
			return;
		}
		if (_disposing)
		{
			return;
		}
		// A change raised by the bound control itself counts as a local setting and stops
		// following.
		if (sender == _hierarchy[0])
		{
			_canRestore = true;
			return;
		}
		RestorePropertyValue();
		
	}

	private void HandlePropertyChanged(object s, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == _propertyName)
		{
			HandleSourceChanged(s, EventArgs.Empty);
		}
	}
	#endregion

	#region IDisposable Members

	public void Dispose()
	{
		_disposing = true;

		if (_actualSource != null)
		{
			RemoveEventHandler(_actualSource);
			_actualSource = null;
		}
		for (int i = 0; i < _hierarchy.Count; i++)
		{
			Control c = _hierarchy[i];
			if (c != null)
			{
				c.ParentChanged -= ParentChangedHandler;
				RemoveEventHandler(c);
			}
		}
		_hierarchy.Clear();
	}

	#endregion
}
