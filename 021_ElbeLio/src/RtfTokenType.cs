// The kinds of the RTF reader's tokens (ElbeLioList.cs), which 021's RtfShape switches on: written from those
// callers, as no Windows Forms part declares it.
internal enum RtfTokenType
{
	Text,
	Keyword,
	NumberedKeyword,
	Group,
	StarGroup,
	LineBreak,
	Semicolon
}
