/// <summary>
/// Lists three fetch settings, ordered never, on demand and always.
/// </summary>
internal enum FetchMode2
{
	Never
	,OnDemand
	,Always
};
