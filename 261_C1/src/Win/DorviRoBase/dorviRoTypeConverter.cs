using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Expandable type converter that does not convert to or from strings.
	/// </summary>
	public class dorviRoTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Gets a value indicating whether this instance can convert from the given context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides information about the context.  This is an optional parameter since we cannot always guarantee it.</param>
		/// <param name="sourceType">Type from which ro convert.</param>
		/// <returns>True if it can convert from, false if not.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			// Refuses string conversion so the property grid shows the object only as an
			// expandable node, never as editable text.
			if (sourceType.Equals(typeof(string)))
				return false;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Gets a value indicating whether this instance can convert from the given context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides information about the context.  This is an optional parameter since we cannot always guarantee it.</param>
		/// <param name="type">Type to which ro convert.</param>
		/// <returns>True if it can convert to, false if not.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
		{
			// Refuses conversion to string for the same reason, so no summary text is produced for
			// the object.
			if (type.Equals(typeof(string)))
				return false;
			return base.CanConvertTo(context, type);
		}

		protected internal virtual bool isBrowsable(ITypeDescriptorContext context, Attribute[] attrs)
		{
			bool isBrowsable = false;
			// Treated as browsable only when a context is present and some attribute is
			// BrowsableAttribute with Browsable set true. A missing context, null attributes or
			// Browsable(false) all give false.
			if (context != null && attrs != null)
			{
				foreach (Attribute attr in attrs)
					if (attr is BrowsableAttribute && ((BrowsableAttribute)attr).Browsable)
					{
						isBrowsable = true;
						break;
					}
			}
			return isBrowsable;
		}
	}
}
