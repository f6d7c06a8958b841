// Written from their callers (SurrogateClassifier), which no part declares: what Classify tells of a UTF-16 code unit,
// and the entry type of the classifier's (unfilled) class grid.
namespace C1.C1PrintDocument.Util
{
	internal enum SurrogateKind
	{
		None,
		High,
		Low,
	}

	internal struct CharMapEntry
	{
	}
}
