// Written from its callers (245's CharacterSet and CharSetInternal, which implement it, and the string filter,
// which walks it): the enumerator over a character set's converted variants, in no part. IsAllowed moves to the
// next variant and tells whether there is one; InvalidChars is the current variant; Reset goes back before the first.

/// <summary>Enumerates the converted variants of a character set.</summary>
internal interface ITextFilter2
{
	char[] InvalidChars { get; }

	bool IsAllowed();

	void Reset();
}
