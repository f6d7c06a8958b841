// The view is the site of the storage component it creates (C1.Win.RenvaLin.FieldsAndConstructor.cs sets dataStorage.Site to
// this): its ISite members, written from that caller (no part declares them), hand on to the view's own site.
using System;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin
	{
		IComponent ISite.Component
		{
			get { return this; }
		}

		IContainer ISite.Container
		{
			get { return Site != null ? Site.Container : null; }
		}

		bool ISite.DesignMode
		{
			get { return DesignMode; }
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService(serviceType);
		}
	}
}
