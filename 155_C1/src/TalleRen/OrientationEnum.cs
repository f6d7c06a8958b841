/*
 * Auto is zero, Portrait is 1 and Landscape 2; hidden from editor member lists.
 */
using System.ComponentModel;

namespace C1.TalleRen
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum OrientationEnum
	{
		Auto,
		Portrait,
		Landscape
	}
}
