#pragma warning disable 109
namespace C1.C1DataExtender.SchemaExtender.Design
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Base type for exposing drop-down lists of all classes inherited from a given base type to 
	/// <b>PropertyGrid</b>.
	/// </summary>
	public abstract class ClassNameListEditor : C1.C1DataExtender.Design.BaseEnumEditor
	{
		private readonly Type baseType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ClassNameListEditor"/> class.
		/// </summary>
		/// <param name="baseType">The based type.</param>
		public ClassNameListEditor(Type baseType)
		{
			this.baseType = baseType;
		}

		/// <summary>
		/// Fills the given list box with the class names.
		/// </summary>
		/// <param name="box">The list box.</param>
		/// <param name="context">The context.</param>
		/// <param name="provider">The service provider.</param>
		protected override void FillListBox(
			System.Windows.Forms.ListBox box,
			System.ComponentModel.ITypeDescriptorContext context,
			IServiceProvider provider)
		{
			System.ComponentModel.Design.ITypeDiscoveryService discoverer =
				(System.ComponentModel.Design.ITypeDiscoveryService)
				provider.GetService(typeof(System.ComponentModel.Design.ITypeDiscoveryService));
			ICollection types = null;
			if (discoverer != null)
			{
				// Passing true leaves out types from the global assembly cache.
				types = discoverer.GetTypes(baseType, true);
			}

			// The box is cleared even without a discovery service, so it then ends up empty.
			box.Items.Clear();

			if (types != null)
			{
				foreach (Type type in types)
				{
					// The base type itself is left out. Only the short name is shown, so types
					// with the same name from different namespaces look alike.
					if (type.IsSubclassOf(baseType))
					{
						box.Items.Add(type.Name);
					}
				}
			}
		}
	}
}
