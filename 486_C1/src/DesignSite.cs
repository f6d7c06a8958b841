/*
 * Minimal ISite that lets a component, such as a PropertyGrid, get services from a supplied
 * provider. It reports no container, a null name and DesignMode false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

internal class DesignSite : ISite
{
	#region fields
	private IComponent _component;
	private IServiceProvider _serviceProvider;
	private bool _bGetService = false;
	#endregion

	internal DesignSite(IServiceProvider servicePrv, IComponent component)
	{
		_component = component;
		_serviceProvider = servicePrv;
	}

	#region
	// required by PropertyGrid to support set properties based on service
	public object GetService(Type serviceType)
	{
		object objService = null;
		// The flag blocks re-entrant lookups: if the provider asks back for a service while one is
		// being resolved, the nested call returns null instead of recursing.
		if (!_bGetService && _serviceProvider != null)
		{
			try
			{
				_bGetService = true;
				objService = _serviceProvider.GetService(serviceType);
			}
			finally
			{
				_bGetService = false;
			}
		}

		return objService;
	}
	#endregion

	#region ISite
	public IComponent Component
	{
		get { return _component;}
	}

	public IContainer Container
	{
		get { return null; }
	}

	public bool DesignMode
	{
		get { return false; }
	}

	public string Name
	{
		get { return null; }
		set {}
	}
	#endregion
}
