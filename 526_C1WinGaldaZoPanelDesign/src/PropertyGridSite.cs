/*
 * Gives a component a site whose service requests go to a wrapped provider, while reporting no
 * container, no name and no design mode. A flag blocks re-entrant lookups, so a request that loops
 * back into this site returns null instead of recursing.
 */
namespace C1.Win.GaldaZoPanel.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;

	/// <summary>
	/// Provides a custom site for the PropertyGrid control.
	/// </summary>
	internal class PropertyGridSite : ISite, IServiceProvider
	{
		internal PropertyGridSite(IServiceProvider sp, IComponent component)
		{
			_component = component;
			_sp = sp;
		}
		#region ISite Members
		public object GetService(Type t)
		{
			object service = null;
			if (!_inGetService && _sp != null)
			{
				try
				{
					_inGetService = true;
					service = _sp.GetService(t);
				}
				finally
				{
					// Cleared in finally so an exception from the provider doesn't leave every
					// later lookup returning null.
					_inGetService = false;
				}
			}
			return service;
		}
		public IComponent Component
		{
			get { return _component; }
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
			// Assigned names are discarded, so Name always reads null.
			set { }
		}
		#endregion

		#region Data
		private IComponent _component;
		private IServiceProvider _sp;
		private bool _inGetService;
		#endregion
	}
}
