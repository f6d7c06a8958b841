using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	#region RemoteServiceClass
		   
	/// <summary>
	/// Specifies the runtime class that serves as a remote service  provider for the designer.
	/// </summary>
	[
	AttributeUsage(AttributeTargets.Class),
	ComVisible(false),
	EditorBrowsable(EditorBrowsableState.Never)
	]
	public sealed class RemoteServiceClassAttribute : Attribute
	{
		private Type serviceClass;

		public RemoteServiceClassAttribute(Type serviceClass)
		{
			 this.serviceClass = serviceClass;
		}

		public Type RemoteServiceClass
		{
			 get
			 {
				 return serviceClass;
			 }
		}
	}
		   
	#endregion
		
}
