/*
 * Maps LightSwitch model types to CLR types and selects the properties whose type resolves to
 * anything other than a byte array. GetUnderlyingSystemType strips nullable and semantic wrappers
 * until it reaches a primitive. IsTextProperty builds on that result, and GetAllTextProperties
 * applies IsTextProperty to every property of a data type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.LightSwitch.Model;

namespace C1.LightSwitch.Schedule
{
    public static class ModelUtilities
    {
        public static Type GetUnderlyingSystemType(ISimpleType dataType)
        {
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }

            // Each pass removes one wrapper. For example, a nullable over a semantic type over a
            // string primitive takes three passes and returns typeof(string).
            do
            {
                IPrimitiveType primitiveType = dataType as IPrimitiveType;
                if (primitiveType != null)
                {
                    return primitiveType.ClrType;
                }

                INullableType nullableType = dataType as INullableType;
                if (nullableType != null)
                {
                    dataType = nullableType.UnderlyingType;
                    continue;
                }

                ISemanticType semanticType = dataType as ISemanticType;
                if (semanticType != null)
                {
                    dataType = semanticType.UnderlyingType;
                    continue;
                }

                // Any other kind of type ends the loop, and the method returns null.
                dataType = null;
            }
            while (dataType != null);

            return null;
        }

        public static bool IsTextProperty(IPropertyDefinition propertyDefinition)
        {
            if (propertyDefinition == null)
            {
                throw new ArgumentNullException("propertyDefinition");
            }

            ISimpleType propertyType = propertyDefinition.PropertyType as ISimpleType;
            if (propertyType != null)
            {
                Type type = GetUnderlyingSystemType(propertyType);
                // Any resolved type except byte[] counts, so numeric and date properties qualify
                // as well as strings.
                if (type != null && type != typeof(byte[]))
                {
                    return true;
                }
            }
            return false;
        }

        public static IEnumerable<IPropertyDefinition> GetAllTextProperties(IDataType dataType)
        {
            if (dataType != null)
            {
                return dataType.Properties.Where(property => IsTextProperty(property)).Cast<IPropertyDefinition>();
            }
            // Unlike the other two methods, a null argument yields an empty sequence instead of
            // throwing.
            return Enumerable.Empty<IPropertyDefinition>();
        }
    }
}
