// Written from its caller (C1DbConnectionEditor2.EditValue): stands in no part.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.C1DataExtender.Design
{
	/// <summary>
	/// The context a provider's own connection string editor is given: the connection as the instance and its named
	/// property as the property; the container and the services are those of the context it wraps.
	/// </summary>
	internal class ConnectionStringDescriptorContext : ITypeDescriptorContext
	{
		private readonly ITypeDescriptorContext _context;
		private readonly object _instance;
		private readonly PropertyDescriptor _property;

		public ConnectionStringDescriptorContext(ITypeDescriptorContext context, object instance, string propertyName)
		{
			_context = context;
			_instance = instance;
			_property = TypeDescriptor.GetProperties(instance)[propertyName];
		}

		public IContainer Container
		{
			get { return _context != null ? _context.Container : null; }
		}

		public object Instance
		{
			get { return _instance; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return _property; }
		}

		public bool OnComponentChanging()
		{
			return _context == null || _context.OnComponentChanging();
		}

		public void OnComponentChanged()
		{
			if (_context != null)
				_context.OnComponentChanged();
		}

		public object GetService(Type serviceType)
		{
			return _context != null ? _context.GetService(serviceType) : null;
		}
	}
}
