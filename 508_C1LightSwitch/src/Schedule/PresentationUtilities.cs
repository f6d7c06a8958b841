/*
 * Holds reflection helpers for the category, contact and resource controls. CreateNewObject builds
 * an entity for a content item's collection. DeleteObject deletes an item by index through the
 * collection's dispatcher. IsNumericKeyProperty decides whether the key goes to the index mapping
 * or the id mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Threading;

namespace C1.LightSwitch.Schedule
{
	public static class PresentationUtilities
	{
		public static object CreateNewObject(IContentItem content)
		{
			ILoadableProperty contentDetails = (ILoadableProperty)content.Details;
			IScreenObject screenObject = content.Screen;
			IEnumerable<IDataWorkspaceProperty> workspaceProperties = screenObject.Details.DataWorkspace.Details.Properties.All();
			foreach (IProperty property in workspaceProperties)
			{
				// Each data workspace member is searched for a property named like the content
				// item, and the first usable match returns a new entity.
				PropertyInfo workspaceProperty = property.PropertyType.GetProperty(contentDetails.Name);
				if (workspaceProperty != null)
				{
					object workspacePropertyValue = workspaceProperty.GetValue(property.Value, null);
					if (workspacePropertyValue != null)
					{
						IObjectWithDetails objectWithDetails = (IObjectWithDetails)workspacePropertyValue;
						if (objectWithDetails != null)
						{
							IEntitySetDetails entitySetDetails = (IEntitySetDetails)objectWithDetails.Details;
							if (entitySetDetails != null)
							{
								Type entityType = entitySetDetails.EntityType;
								// Only a constructor whose single parameter is the set's runtime
								// type qualifies, and the set itself is passed to it. If no member
								// yields one, the method returns null.
								ConstructorInfo entityConstructor = entityType.GetConstructor(new Type[] { workspacePropertyValue.GetType() });
								if (entityConstructor != null)
								{
									object[] constructorArguments = new object[] { workspacePropertyValue };
									return entityConstructor.Invoke(constructorArguments);
								}
							}
						}
					}
				}
			}
			return null;
		}

		public static void DeleteObject(IContentItem content, int index)
		{
			ILoadableProperty contentDetails = (ILoadableProperty)content.Details;
			IUIVisualCollection collection = (IUIVisualCollection)((IProperty)contentDetails).Value;
			// The index refers to the collection's Data list. The item's Delete method is found by
			// name and runs later on the collection's dispatcher, not during this call.
			object goner = collection.Data[index];
			Type type = goner.GetType();
			MethodInfo mi = type.GetMethod("Delete");
			((IDispatcherObject)((IVisualCollection)collection).Details).Dispatcher.BeginInvoke(() => { mi.Invoke(goner, null); });
		}

		public static bool IsNumericKeyProperty(IContentItem content, string name)
		{
			if (content.ChildItems.Any())
			{
				// Try to find the content item id property type name.
				IDataType childDataType = content.ChildItems.First().ResultingDataType;
				// Only the first child item's data type is checked. A null or unknown name finds
				// no property and gives false.
				IPropertyDefinition childDataTypeProperty = childDataType.Properties.SingleOrDefault(p => p.Name == name);
				if (childDataTypeProperty != null)
				{
					string propertyTypeName = childDataTypeProperty.PropertyType.Name;
					// The check uses the CLR type's short name. For example, an Int16 or Guid key
					// returns false, so the callers put it in the id mapping instead.
					return ((propertyTypeName == "Int32") || (propertyTypeName == "Int64"));
				}
			}
			return false;
		}
	}
}
