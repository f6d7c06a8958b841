using System;
using C1.Win.DorviRo;
using System.ComponentModel;
namespace C1.Win.DorviRo {
    /// <summary>
    /// Expand property grid fot plot area
    /// </summary>
    internal class PlotAreaTypeConverter: C1.Win.DorviRoBase.dorviRoTypeConverter {

        private bool IsPropertyExpandable(string name) {
            // Matching is exact and case-sensitive, so only a property named "Interaction" is
            // dropped.
            if (name != null && name.Equals("Interaction"))
                return false;
            return true;
        }

        /// <summary>
        /// With a null context, or an instance that is not an Area, every property of value is
        /// returned unfiltered.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            if (context != null) {
                Area area = null;
                if (context.Instance is Area) {
                    area = (Area)context.Instance;
                    if (area != null) {
                        // Filter only while the owning chart is serializing or is a type other
                        // than exactly DorviRo; a derived chart class also takes this path, since
                        // the type is compared exactly.
                        if (area._area.Chart.IsSerializing || !((object)area._area.Chart).GetType().Equals(typeof(DorviRo))) {
                            PropertyDescriptorCollection allProps = new PropertyDescriptorCollection(null);
                            PropertyDescriptorCollection props;
                            props = TypeDescriptor.GetProperties(value, attributes);
                            foreach (PropertyDescriptor prop in props) {
                                if (IsPropertyExpandable(prop.Name)) {
                                    allProps.Add(prop);
                                }
                            }
                            return allProps;
                        }
                    }
                }
            }
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// Always true, so the property grid shows the plot area as expandable.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
			return true;
		}
	}
}
