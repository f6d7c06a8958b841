/*
 * Transparent is 0 and Opaque is 1, the same order as XlsBackStyleEnum; hidden from editors.
 */
using System.ComponentModel;

namespace C1.TalleRen
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BackStyleEnum
	{
		Transparent,
		Opaque
	}
}
