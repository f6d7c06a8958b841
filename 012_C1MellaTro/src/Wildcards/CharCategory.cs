using System;

namespace C1.MellaTro.Wildcards
{
	#region CharCategory

	/// <summary>
	/// This enum duplicates unicode categories with changing order.
	/// Categories will be sorted by its size.
	/// </summary>
	[Flags()]
	enum CharCategory
	{
		/// <summary>Not set category.</summary>
		NotSet = 0,
		
		/// <summary>Letter, Uppercase.</summary>
		Lu = 0x00000001,
		
		/// <summary>Letter, Lowercase.</summary>
		Ll = 0x00000002,
		
		/// <summary>Letter, Titlecase.</summary>
		Lt = 0x00000004,
		
		/// <summary>Letter, Modifier.</summary>
		Lm = 0x00000008,
		
		/// <summary>Letter, Other.</summary>
		Lo = 0x00000010,
		
		/// <summary>Mark, Nonspacing.</summary>
		Mn = 0x00000020,
		
		/// <summary>Mark, Spacing Combining.</summary>
		Mc = 0x00000040,
		
		/// <summary>Mark, Enclosing.</summary>
		Me = 0x00000080,
		
		/// <summary>Number, Decimal Digit.</summary>
		Nd = 0x00000100,
		
		/// <summary>Number, Letter.</summary>
		Nl = 0x00000200,
		
		/// <summary>Number, Other.</summary>
		No = 0x00000400,
		
		/// <summary>Separator, Space.</summary>
		Zs = 0x00000800,
		
		/// <summary>Separator, Line.</summary>
		Zl = 0x00001000,
		
		/// <summary>Separator, Paragraph.</summary>
		Zp = 0x00002000,
		
		/// <summary>Other, Control.</summary>
		Cc = 0x00004000,
		
		/// <summary>Other, Format.</summary>
		Cf = 0x00008000,
		
		/// <summary>Other, Surrogate.</summary>
		Cs = 0x00010000,
		
		/// <summary>Other, Private Use.</summary>
		Co = 0x00020000,
		
		/// <summary>Punctuation, Connector.</summary>
		Pc = 0x00040000,
		
		/// <summary>Punctuation, Dash.</summary>
		Pd = 0x00080000,
		
		/// <summary>Punctuation, Open.</summary>
		Ps = 0x00100000,
		
		/// <summary>Punctuation, Close.</summary>
		Pe = 0x00200000,
		
		/// <summary>Punctuation, Initial quote (may behave like Ps or Pe depending on usage).</summary>
		Pi = 0x00400000,
		
		/// <summary>Punctuation, Final quote (may behave like Ps or Pe depending on usage).</summary>
		Pf = 0x00800000,
		
		/// <summary>Punctuation, Other.</summary>
		Po = 0x01000000,
		
		/// <summary>Symbol, Math.</summary>
		Sm = 0x02000000,
		
		/// <summary>Symbol, Currency.</summary>
		Sc = 0x04000000,
		
		/// <summary>Symbol, Modifier.</summary>
		Sk = 0x08000000,
		
		/// <summary>Symbol, Other.</summary>
		So = 0x10000000,
		
		/// <summary>Other, Not Assigned (no characters in the file have this property).</summary>
		Cn = 0x20000000, 
		
		/// <summary>The biggest category.</summary>
		A = Lu|Ll|Lt|Lm|Lo|Mn|Mc|Me|Nd|Nl|No|Zs|Zl|Zp|Cc|Cf|Cs|Co|Pc|Pd|Ps|Pe|Pi|Pf|Po|Sm|Sc|Sk|So|Cn,
		
		/// <summary>Other category.</summary>
		C = Cc|Cf|Cs|Co|Cn,
		
		/// <summary>Letter.</summary>
		L = Lu|Ll|Lt|Lm|Lo,
		
		/// <summary>Mark.</summary>
		M = Mn|Mc|Me,
		
		/// <summary>Number.</summary>
		N = Nd|Nl|No,
		
		/// <summary>Punctuation.</summary>
		P = Pc|Pd|Ps|Pe|Pi|Pf|Po,
		
		/// <summary>Symbol.</summary>
		S = Sm|Sc|Sk|So,
		
		/// <summary>Separator.</summary>
		Z = Zs|Zl|Zp
	}

	#endregion CharCategory
}
