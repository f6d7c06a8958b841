/*
 * A minimal ISite that hands service requests to a wrapped IServiceProvider and reports no
 * container, no design mode and no name. A flag blocks reentrant lookups: a GetService call made
 * while another is still running returns null instead of asking the provider again.
 */
using System;
using System.ComponentModel;

namespace C1.Shared.Design.C1Gauge
{
	internal class PropertyGridSite : ISite
	{
		private IComponent _component;
		private IServiceProvider _sp;
		private bool _inGetService;

		internal PropertyGridSite(IServiceProvider sp, IComponent component)
		{
			_component = component;
			_sp = sp;
		}

		public object GetService(Type t)
		{
			object obj = null;
			if (!_inGetService)
			{
				try
				{
					_inGetService = true;
					obj = _sp.GetService(t);
				}
				finally
				{
					_inGetService = false;
				}
			}
			return obj;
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
	}
}
