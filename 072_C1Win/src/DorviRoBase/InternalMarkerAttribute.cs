/*
 * Declares an attribute with no members that marks code elements by its presence alone.
 */
using System;

namespace C1.Win.DorviRoBase
{
    class InternalMarkerAttribute : Attribute
    {
		public InternalMarkerAttribute() : base()
		{
		}
    }
}
