using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace C1.Data
{
	#region DataClassAttribute
	
	/// <summary>
	/// Specifies the data source class that serves as the data repository for a C1Component.
	/// </summary>
	[
	AttributeUsage(
		AttributeTargets.Class,
		AllowMultiple = true,
		Inherited = false),
	ComVisible(false),
	EditorBrowsable(EditorBrowsableState.Never)
	]
	public sealed class DataClassAttribute : Attribute
	{
		private Type dataClass;

		public DataClassAttribute(Type dataClass)
		{
			this.dataClass = dataClass;
		}

		public Type DataClass
		{
			get
			{
				return dataClass;
			}
		}
	}
	#endregion
		
}
