/*
 * Two empty editor classes that take all their preview painting from their base editors.
 */
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	internal class GradientStyleEditor : C1.Win.DorviRoBase.GradientStyleEditorBase
	{
	}

	internal class HatchStyleEditor : C1.Win.DorviRoBase.HatchStyleEditorBase
	{ 
	}
}
