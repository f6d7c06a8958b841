// Written from their callers: the view engine's enums that stand in no part.

/// <summary>How a view row was made: while building candidates, as a new row (AddNew), or as a complete row of the view.</summary>
internal enum NodeKind
{
	Classifier,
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
