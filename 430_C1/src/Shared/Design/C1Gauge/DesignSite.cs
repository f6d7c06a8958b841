/*
 * A minimal ISite that gives one component a path to a supplied service provider. It reports no
 * container and no name, keeps design mode off, and ignores name assignments.
 */
using System;
using System.ComponentModel;

namespace C1.Shared.Design.C1Gauge
{
  internal class DesignSite : ISite
  {
    private IComponent component;
    private IServiceProvider serviceProvider;
    private bool inGetService;

    internal DesignSite(IServiceProvider serviceProvider, IComponent component)
    {
      this.component = component;
      this.serviceProvider = serviceProvider;
    }

    public object GetService(System.Type t)
    {
      object service = null;
      // If the provider calls back into this site while a lookup is still running, the inner call
      // gets null instead of recursing. The finally block clears the flag even when the provider
      // throws.
      if (!this.inGetService)
      {
        try
        {
          this.inGetService = true;
          service = this.serviceProvider.GetService(t);
        }
        finally
        {
          this.inGetService = false;
        }
      }
      return service;
    }

    IComponent ISite.Component
    {
      get
      {
        return this.component;
      }
    }

    IContainer ISite.Container
    {
      get
      {
        return null;
      }
    }

    bool ISite.DesignMode
    {
      get
      {
        return false;
      }
    }

    string ISite.Name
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
