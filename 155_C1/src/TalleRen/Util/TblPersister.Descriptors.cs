/*
 * Builds the default descriptor list for an object by reflection, taking the public instance
 * properties declared on its own type that can be both read and written, have a serializable type,
 * and are not marked Hidden for designer serialization.
 */
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace C1.TalleRen.Util
{
    internal partial class TblPersister
	{
        /// <summary>
        /// Получение описателя свойств <see cref="PropDesc"/> объекта <paramref name="o"/>.
        /// </summary>
        /// <param name="o">Объект, описатель которого необходим.</param>
        /// <returns>Описатель типа <see cref="PropDesc"/> объекта <paramref name="o"/>.</returns>
        private static PropDesc[] GetPropDesc(object o)
        {
            ArrayList ar = new ArrayList();
            // DeclaredOnly leaves out inherited properties, so base-class properties are not
            // listed.
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            foreach (PropertyInfo pi in o.GetType().GetProperties(flags))
            {
                if (pi.CanRead && pi.CanWrite && pi.PropertyType.IsSerializable)
                {
                    object[] atts = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false);
                    // Only the first DesignerSerializationVisibility attribute is checked; Content
                    // and Visible properties are kept.
                    if (atts.Length > 0 && ((DesignerSerializationVisibilityAttribute)atts[0]).Visibility == DesignerSerializationVisibility.Hidden)
                    {
                        continue;
                    }
                    else
                    {
                        ar.Add(pi.Name);
                    }
                }
            }
            
            PropDesc[] pd = new PropDesc[ar.Count];
            for (int i = 0; i < pd.Length; i++)
            {
                // Each descriptor has no tag and no child descriptors, so Load and Save treat it
                // as a simple value, with loading and saving both on.
                pd[i] = new PropDesc((string)ar[i], null, null);
            }
            return pd;
        }
    }
}
