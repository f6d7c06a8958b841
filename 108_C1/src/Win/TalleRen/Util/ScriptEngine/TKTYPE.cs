using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
	/// <summary>
	/// Represents the category of the subexpression a token starts (type of the token).
	/// </summary>
	internal enum TKTYPE
	{
		/// <summary>
		/// Declared from the loosest binding category to the tightest, so the integer order can
		/// rank operators.
		/// </summary>
		LOGICAL = 0,
		COMPARE,
		ADDSUB,
		MULDIV,
		POWER,
		MEMBER,
		GROUP,
		LIT,
		BUILTIN,
		STATEMENT,
		USER,
	}
}
