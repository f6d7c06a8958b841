/*
 * Resolves LightSwitch simple types to CLR types and uses that to decide which properties count as
 * text. GetAllTextProperties filters a data type's properties through IsTextProperty, which relies
 * on GetUnderlyingSystemType to unwrap nullable and semantic wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.LightSwitch.Model;

using System.ComponentModel.Composition;

namespace C1.LightSwitch.Schedule
{
	public static class ModelUtilities
	{
		public static Type GetUnderlyingSystemType(ISimpleType dataType)
		{
			if (dataType == null) throw new ArgumentNullException("dataType");

			// Each pass strips one wrapper, so a nullable semantic type unwraps twice before
			// reaching its primitive; any other kind of type ends the loop with null.
			while (dataType != null)
			{
				//SystemType
				if (dataType is IPrimitiveType)
					return ((IPrimitiveType)dataType).ClrType;

				//NullableType
				if (dataType is INullableType)
					dataType = ((INullableType)dataType).UnderlyingType;

					//SemanticType - Richtext, EmailAddress
				else if (dataType is ISemanticType)
					dataType = ((ISemanticType)dataType).UnderlyingType;

				else
					dataType = null;
			}
			return null;
		}

		public static bool IsTextProperty(IPropertyDefinition propertyDefinition)
		{
			if (propertyDefinition == null) throw new ArgumentNullException("propertyDefinition");

			var simpleType = propertyDefinition.PropertyType as ISimpleType;
			if (simpleType != null)
			{
				var underlyingType = GetUnderlyingSystemType(simpleType);

				// Numbers and dates pass this test too, because only byte arrays and unresolvable
				// types are excluded.
				return (
						   underlyingType != null &&
						   underlyingType != typeof(byte[])
					   );
			}

			return false;
		}

		public static IEnumerable<IPropertyDefinition> GetAllTextProperties(IDataType dataType)
		{
			if (dataType != null)
			{
				return from property in dataType.Properties
					   where IsTextProperty(property)
					   select (IPropertyDefinition)property;
			}
			// Unlike the other two methods, a null data type here gives an empty sequence rather
			// than an exception.
			return Enumerable.Empty<IPropertyDefinition>();
		}


	}
}
