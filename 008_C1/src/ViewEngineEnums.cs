// Written from their callers: the view engine's enums that stand in no part.

/// <summary>How a view row was made: a candidate being built, a new row (AddNew), or a complete row of the view, whose data rows are tracked.</summary>
internal enum NodeKind
{
	None,
	New,
	Complete
}

/// <summary>The kind of a join in a view's SQL.</summary>
internal enum JoinKind
{
	Inner,
	LeftOuter,
	RightOuter,
	FullOuter
}
