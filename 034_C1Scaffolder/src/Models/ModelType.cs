using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Scaffolder.Models
{
    /// <summary>
    /// A model or data context type that a scaffolded control binds to (written from its callers: the data map and
    /// the binding infos list them, find one by its display name, list its properties and the context's entity set
    /// that holds it).
    /// </summary>
    public class ModelType
    {
        public ModelType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            Type = type;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public Type Type { get; private set; }

        /// <summary>
        /// Gets the name shown in the lists: the type's full name.
        /// </summary>
        public string DisplayName
        {
            get { return Type.FullName; }
        }

        /// <summary>
        /// Finds the type with the display name in the list; null when none has it.
        /// </summary>
        public static ModelType Find(IEnumerable<ModelType> types, string displayName)
        {
            return types == null ? null : types.FirstOrDefault(t => t != null && t.DisplayName == displayName);
        }

        /// <summary>
        /// Lists the public readable properties of the model type; null for no type.
        /// </summary>
        public static IList<PropertyDescription> GetModelProperties(ModelType modelType)
        {
            if (modelType == null)
                return null;
            return modelType.Type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => new PropertyDescription { Name = p.Name, TypeName = p.PropertyType.Name })
                .ToList();
        }

        /// <summary>
        /// Gets the name of the data context's property that holds the set of the model type (a generic collection of
        /// it, such as a DbSet); null when the context has none.
        /// </summary>
        public static string GetEntitySetName(ModelType dbContextType, ModelType modelType)
        {
            if (dbContextType == null || modelType == null)
                return null;
            var set = dbContextType.Type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.PropertyType.IsGenericType
                    && p.PropertyType.GetGenericArguments().Length == 1
                    && p.PropertyType.GetGenericArguments()[0] == modelType.Type);
            return set == null ? null : set.Name;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
