using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Data
{
	#region SchemaClassAttribute
   
	/// <summary>
	/// Specifies the runtime class that serves as a schema objects provider for the designer.
	/// </summary>
	[
	AttributeUsage(AttributeTargets.Class),
	ComVisible(false),
	EditorBrowsable(EditorBrowsableState.Never)
	]
	public sealed class SchemaClassAttribute : Attribute
	{
		private Type schemaClass;

		public SchemaClassAttribute(Type schemaClass)
		{
			this.schemaClass = schemaClass;
		}

		public Type SchemaClass
		{
			get
			{
				return schemaClass;
			}
		}
	}
        
    #endregion
        
}
