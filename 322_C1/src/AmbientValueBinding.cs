/*
 * Keeps an enum-typed property of one component in step with the same-named property of an ambient
 * root component, which the component names through a public IC1GetAmbientRootSource(string)
 * method. It listens for change notifications on both components. A change on the root copies the
 * root's value across by enum name, or resets the property when no value can be taken. A change
 * raised by the component itself turns following off until Refresh is called, and IsEnabled
 * reports that state.
 */
using System;
using System.ComponentModel;
using System.Reflection;

internal class AmbientValueBinding: IDisposable
{
	private string _propertyName = string.Empty;
	private Component _source;
	private Component _actualSource;
	/// <summary>
	/// True while this binding writes the property, so the change events raised by its own writes
	/// are ignored.
	/// </summary>
	private bool _updating;
	/// <summary>
	/// Set once the component reports its own change; while it is true, RestorePropertyValue does
	/// nothing and IsEnabled is false.
	/// </summary>
	private bool _canRestore;

	public AmbientValueBinding(Component c, string propertyName)
	{
		_propertyName = propertyName;

		_source = c;
		InitActualSource();
		AddEventHandler(c);
	}

	private void RestorePropertyValue()
	{
		if (_canRestore)
			return;
		_updating = true;
		try
		{
			bool b = false;
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_source)[_propertyName];
			PropertyInfo pi = _source.GetType().GetProperty(_propertyName);
			object val = null;
			
			if (_actualSource != null)
			{
				try
				{
					val = GetActualSourceValue();
					if (val != null)
					{
						// The root's value is carried over by name, so the two enum types may
						// differ: a root value whose text is Large becomes the target enum's
						// Large. A name the target lacks throws, the exception is swallowed, and a
						// reset follows.
						val = Enum.Parse(prop.PropertyType, val.ToString());
						pi.SetValue(_source, val, null);
						b = true;
					}
				}
				catch
				{
				}
			}
			
			if (!b)
			{
				// The flag is raised only around the reset, so it ends false and following stays
				// on.
				_canRestore = true;
				prop.ResetValue(_source);
				_canRestore = false;
			}

		}
		finally
		{
			_updating = false;
		}

	}

	#region Get/Set values
	private Component GetActualAmbientRootSource()
	{
		Component source = null;
		MethodInfo mi = _source.GetType().GetMethod("IC1GetAmbientRootSource", new Type[] { typeof(string) });
		if (mi != null)
		{
			source = mi.Invoke(_source, new object[] { _propertyName }) as Component;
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
		// Prefers a public event named after the property plus Changed, whose delegate type must
		// accept an EventHandler; INotifyPropertyChanged is used only when no such event exists.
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
	}

	private bool InitActualSource()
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

	private void HandleSourceChanged(object sender, EventArgs e)
	{
		if (_updating)
			return;

		if (sender == _source)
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
		if (_source != null)
			RemoveEventHandler(_source);
		if (_actualSource != null)
			RemoveEventHandler(_actualSource);
		_source = null;
		_actualSource = null;
	}

	#endregion

	public void Refresh()
	{
		if (!_updating)
		{
			_canRestore = false;
			InitActualSource();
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
}
