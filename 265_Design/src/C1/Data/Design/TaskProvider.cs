using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Metadata;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel.DomainServices.Client;
using System.Collections;
using Microsoft.Windows.Design.Extensibility;
using Microsoft.Windows.Design.Interaction;

namespace C1.Data.Design
{
	/// <summary>
	/// This class collects the DomainContext types available in the project for the designer's type converters.
	/// </summary>		
	internal class TaskProvider : PrimarySelectionTaskProvider
	{
		private ModelItem _item;

		public TaskProvider()
			: base()
		{
		}

		/// <summary>
		/// Called by the designer when the Task List is activated with the first selected item.
		/// </summary>
		/// <param name="item">The primary selected item.</param>
		protected override void Activate(ModelItem item)
		{
			_item = item;
			item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);

			// Types are gathered before the context type is resolved, and both run before
			// base.Activate shows the task list.
			SaveDerivedTypes(BaseCtxtTypes);

			SaveObjectContextType();

			// Display the task list item
			base.Activate(item);
		}

		protected override void Deactivate()
		{
			if( _item != null )
				_item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
		}
		void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change re-resolves the context type, so the query name list follows a
			// new DomainContextTypeName.
			SaveObjectContextType();
		}

		#region ** Helper functions

		private IEnumerable<Type> GetDerivedTypes(Type[] baseTypes)
		{
			List<Type> coll = new List<Type>();


			foreach (Type baseType in baseTypes)
			{
				// Only AssemblyReferences items among the designer context items are searched for
				// types.
				foreach (ContextItem item in _item.Context.Items)
				{
					AssemblyReferences ar = item as AssemblyReferences;

					if (ar != null)
					{
						// Try to get types from the referenced assemblies in project
						try
						{
							// Lookup failures are swallowed so one unloadable assembly does not
							// stop the rest from being searched.
							coll.AddRange(ar.GetTypes(baseType)
								.Where(t => t.IsPublic && !t.Namespace.StartsWith("System."))
								.Distinct());
						}
						catch { }

						// Try to get types from the local assembly loaded before (if there is).
						try
						{
							// Also scans the project's own assembly, whose types may not appear
							// among the referenced ones.
							Assembly localAssemly = Assembly.Load(ar.LocalAssemblyName);

							if (localAssemly != null)
							{
								coll.AddRange(localAssemly.GetTypes()
									.Where(t => t.IsPublic && !t.Namespace.StartsWith("System.") && baseType.IsAssignableFrom(t))
									.Distinct());
							}
						}
						catch { }
					}
				}
			}

			return coll;

		}

		private void SaveDerivedTypes(Type[] baseTypes)
		{
			var derivedTypes = GetDerivedTypes(baseTypes);

			// The base types themselves and abstract types are removed, leaving only concrete
			// DomainContext subclasses.
			DerivedTypeTypeConverter<DomainContext>.DerivedTypes = derivedTypes
				.Except(baseTypes)
				.Where(t => !t.IsAbstract)
				.Distinct()
				.ToArray();
		}

		static readonly Type[] BaseCtxtTypes = new Type[] 
		{
			typeof(DomainContext) 
		};


		/// <summary>
		/// Saves context type or null if unknown to static field of QueryNameTypeConverter.
		/// the field is used to avoid lengthly designer search for query names in GetStandardValues() of the converter.
		/// </summary>
		private void SaveObjectContextType()
		{
			Type ctxtType = null;
			ModelProperty typeName = GetPropFromSelfOrParent("DomainContextTypeName");

			if (typeName != null)
			{
				string ctxtTypeName = typeName.ComputedValue as string;
				if (!string.IsNullOrEmpty(ctxtTypeName))
				{
					// Runs the full assembly search again on every call; the name is matched
					// against FullName.
					ctxtType = GetDerivedTypes(BaseCtxtTypes).Where(t => t.FullName == ctxtTypeName).FirstOrDefault();
				}
			}

			QueryNameTypeConverterBase.ContextType = ctxtType;
		}

		private ModelProperty GetPropFromSelfOrParent(string propName)
		{
			ModelProperty prop = _item.Properties.Find(propName);
			if (prop == null && _item.Parent != null)
			{
				// A view source may carry the type name on its parent data source, so the parent
				// is checked once when the item has no such property.
				prop = _item.Parent.Properties.Find(propName);
			}

			return prop;
		}

		#endregion
	}
}
