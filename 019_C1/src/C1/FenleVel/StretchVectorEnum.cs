namespace C1.FenleVel
{
	/// <summary>
	/// Default (0) applies when unset; keep the order, because the values are implicit.
	/// </summary>
	internal enum StretchVectorEnum
	{
		Default,		// the vector is strectched out of PageBody for calculation area content length
		Yes,			// the vector is always stretched
		No,				// the vector is never stretched (fixed)
		IfLastOnPage	// the vector is stretched and all further fragment content is cut off if not fit in page body
		//					(when this is the last rendering visual fragment on page)
	}
}
