/*
 * Keeps one named property of a root component in step with the same-named property of an ambient
 * source component, which the root supplies through a reflected IC1GetAmbientRootSource(string)
 * method. Handlers go on each component's <name>Changed event, or on PropertyChanged when that
 * event is absent. A source change copies the value into the root, and a root change turns the
 * binding off until Refresh. With no usable source value, the root property is reset to its
 * default.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace C1.Util.Win
{
	#region ** class AmbientPropertyBinding

	/// <summary>
	/// Helper class implementing Ambient Binding implementation.
	/// </summary>
	internal class AmbientPropertyBinding : IDisposable
	{
		/// <summary>
		/// Set while UpdateProp writes the root, so the root's own Changed event from that write is
		/// not taken as a local edit.
		/// </summary>
		bool _refreshing;
		string _propName = string.Empty;
		/// <summary>
		/// Set by a local change on the root; UpdateProp then skips, and IsActive is false until
		/// Refresh clears it.
		/// </summary>
		bool _resetable;
		Component _lastAmbientSrc, _root;

		public AmbientPropertyBinding(Component c, string propName)
		{
			_propName = propName;
			_root = c;
			// No value is copied here; the first copy comes from a source change or from Refresh.
			this.RefreshAmbientSrc();
			this.Hookup(_root);
		}
		public void Dispose()
		{
			if (_root != null)
				this.Unhook(_root);
			if (_lastAmbientSrc != null)
				this.Unhook(_lastAmbientSrc);
			_root = null;
			_lastAmbientSrc = null;
		}
		public void Refresh()
		{
			if (!_refreshing)
			{
				_resetable = false;
				RefreshAmbientSrc();
				UpdateProp();
			}
		}
		public bool IsActive
		{
			get { return !_resetable; }
		}

		#region ** internals

		void UpdateProp()
		{
			if (_resetable)
				return;

			_refreshing = true;
			try
			{
				bool hooked = false;

				PropertyDescriptor pd = TypeDescriptor.GetProperties(_root)[_propName];
				PropertyInfo pi = _root.GetType().GetProperty(_propName);

				object val = null;
				if (_lastAmbientSrc != null)
				{
					try
					{
						val = GetAmbientSrcValue();
						if (val != null)
						{
							// Converts by member name: a source value printing as Center becomes
							// the root enum's Center member. An unknown name throws, the exception
							// is swallowed, and the reset below runs.
							val = Enum.Parse(pd.PropertyType, val.ToString());
							pi.SetValue(_root, val, null);
							hooked = true;
						}
					}
					catch { }
				}

				if (!hooked)
				{
					_resetable = true;
					pd.ResetValue(_root);
					_resetable = false;
				}
			}
			finally
			{
				_refreshing = false;
			}
		}

		Component GetAmbientSrc()
		{
			Component ambientSrc = null;
			MethodInfo minfo = _root.GetType().GetMethod(
				"IC1GetAmbientRootSource", new Type[] { typeof(string) });

			if (minfo != null)
			{
				ambientSrc = minfo.Invoke(_root, new object[] { _propName }) as Component;
				if (ambientSrc != null) return ambientSrc;
			}
			return null;
		}
		object GetAmbientSrcValue()
		{
			if (_lastAmbientSrc != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_lastAmbientSrc)[_propName];
				if (pd != null)
					return pd.GetValue(_lastAmbientSrc);
			}
			return null;
		}

		void Hookup(Component c)
		{
			// hookup Changed event
			EventInfo evt = c.GetType().GetEvent(_propName + "Changed");
			if (evt != null)
			{
				evt.AddEventHandler(c, new EventHandler(this.OnChanged));
			}
			// else bind to notify props 
			else
			{
				INotifyPropertyChanged inpc = c as INotifyPropertyChanged;
				if (inpc != null)
				{
					inpc.PropertyChanged += new PropertyChangedEventHandler(OnInpcChanged);
				}
			}
		}

		void Unhook(Component c)
		{
			// unhook Changed event
			EventInfo evt = c.GetType().GetEvent(_propName + "Changed");
			if (evt != null)
			{
				evt.RemoveEventHandler(c, new EventHandler(this.OnChanged));
			}
			// else unbind to notify props 
			else
			{
				INotifyPropertyChanged inpc = (c as INotifyPropertyChanged);
				if (inpc != null)
				{
					inpc.PropertyChanged -= new PropertyChangedEventHandler(OnInpcChanged);
				}
			}
		}

		bool RefreshAmbientSrc()
		{
			bool hooked = false;

			// Unhooks the old source first so handlers don't pile up across refreshes.
			if (_lastAmbientSrc != null)
			{
				this.Unhook(_lastAmbientSrc);
				hooked = true;
			}

			_lastAmbientSrc = this.GetAmbientSrc();

			if (_lastAmbientSrc != null)
			{
				this.Hookup(_lastAmbientSrc);
				hooked = true;
			}

			return hooked;
		}


		void OnChanged(object sender, EventArgs e)
		{
			if (!_refreshing)
			{
				if (sender == _root)
				{
					_resetable = true;	// avoid resetting on local change
					return;
				}

				this.UpdateProp();
			}
		}

		void OnInpcChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == _propName)
			{
				this.OnChanged(sender, EventArgs.Empty);
			}
		}

		#endregion
	} 
	#endregion
}
