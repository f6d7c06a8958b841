using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.LightSwitch.Model;

namespace C1.LightSwitch.Schedule
{
    /// <summary>
    /// Helper methods for working with model data types and properties.
    /// </summary>
    public static class ModelUtilities
    {
        /// <summary>
        /// Returns the data type to be used for an associated property in the model.
        /// </summary>
        /// <param name="dataType">The data type to calculate the underlying type for.</param>
        /// <returns>The data type to be used for an associated property in the model.</returns>
        /// <remarks>
        ///     <para>
        ///         A model data type is not necessarily represented by a .NET data type.  Therefore, the
        ///         designers need to compute the underlying type that a model data type is associated with in
        ///         order to offer the appropriate behavior when needed.
        ///     </para>
        /// </remarks>
        public static Type GetUnderlyingSystemType(ISimpleType dataType)
        {
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }

            // Walks nullable and semantic wrappers until a primitive is reached; any other kind of
            // type ends the walk and yields null.
            while (dataType != null)
            {
                // Return the underlying primitive type if we have one.
                if (dataType is IPrimitiveType)
                {
                    // Only a primitive type carries a CLR type, so this is the one exit that
                    // returns a non-null result.
                    return ((IPrimitiveType)dataType).ClrType;
                }

                // Or, if it is nullable or a semantic type, walk the chain of those.
                if (dataType is INullableType)
                {
                    dataType = ((INullableType)dataType).UnderlyingType;
                }
                else if (dataType is ISemanticType)
                {
                    dataType = ((ISemanticType)dataType).UnderlyingType;
                }
                else
                {
                    // An unknown type kind stops the loop; without this the loop would never end.
                    dataType = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether a property is a simple, non-binary property.
        /// </summary>
        /// <param name="propertyDefinition">The property definition to check.</param>
        /// <returns>Whether or not the property is text-based.</returns>
        /// <remarks>
        ///     Note that this method returns false if the property has a binary underlying type.
        /// </remarks>
        public static bool IsTextProperty(IPropertyDefinition propertyDefinition)
        {
            if (propertyDefinition == null)
            {
                throw new ArgumentNullException("propertyDefinition");
            }

            // Properties whose type is not simple, such as navigation properties, are never
            // counted as text.
            ISimpleType p = propertyDefinition.PropertyType as ISimpleType;
            if (p != null)
            {
                // Then, get the underlying CLR type for this property and make sure it is not binary
                Type propertyClrType = GetUnderlyingSystemType(p);

                // Null means no primitive was found; byte arrays are left out because binary data
                // cannot be shown as text.
                return propertyClrType != null && propertyClrType != typeof(byte[]);
            }

            return false;
        }

        /// <summary>
        /// Gets all text properties of the given data type.
        /// </summary>
        /// <param name="dataType">The data type to get properties for.</param>
        /// <returns>The set of all text properties of the given data type.</returns>
        public static IEnumerable<IPropertyDefinition> GetAllTextProperties(IDataType dataType)
        {
            // A null data type gives an empty sequence instead of throwing, so bindings on an
            // unset item stay quiet.
            return (dataType != null) ? dataType.Properties.Where(property => IsTextProperty(property)).Cast<IPropertyDefinition>() : Enumerable.Empty<IPropertyDefinition>();
        }
    }
}
