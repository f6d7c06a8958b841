/*
 * Declares an internal enum with three positions, Top, Center and Bottom, numbered 0 to 2.
 */
using System.ComponentModel.Design.Serialization;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util.Styles
{
	internal enum BorderKind
	{ 
		Top = 0, 
		Center = 1, 
		Bottom = 2,
	}
}
