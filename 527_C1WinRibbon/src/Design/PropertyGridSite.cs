/*
 * Gives a component a minimal ISite for editing in a property grid inside a dialog. Service
 * requests go to the given provider, while the site reports no container, no name and design mode
 * off. Setting Name does nothing.
 */
using System;
using System.ComponentModel;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// We need this to make Undo work against properties when used in a dialog.
	/// </summary>
	internal class PropertyGridSite : ISite
	{
		private IComponent _component;
		private IServiceProvider _sp;
		/// <summary>
		/// Set only while the provider is being asked. A nested request made during that time
		/// returns null instead of calling the provider again.
		/// </summary>
		private bool _inGetService;

		internal PropertyGridSite(IServiceProvider sp, IComponent component)
		{
			_component = component;
			_sp = sp;
		}

		#region ISite Members

		public object GetService(Type t)
		{
			object res = null;
			if (!_inGetService && _sp != null)
			{
				try 
				{
					_inGetService = true;
					res = _sp.GetService(t);
				}
				finally
				{
					_inGetService = false;
				}
			}
			return res;
		}

		public IComponent Component
		{
			get
			{
				return _component;
			}
		}

		public IContainer Container
		{
			get
			{
				return null;
			}
		}

		public bool DesignMode
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
		#endregion
	}
}
