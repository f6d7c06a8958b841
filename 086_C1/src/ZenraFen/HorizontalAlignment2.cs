/*
 * Int alignment codes in which -1 marks an unset value and General is 0.
 */
namespace C1.ZenraFen
{
	internal enum HorizontalAlignment2 : int
    {
	    NotSet = -1,
	    General,
	    Left,
	    Center,
	    Right,
	    Fill,
	    Justify,
	    CenterAcross
    }
}
