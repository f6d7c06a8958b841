using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.C1Zip;

internal partial class CidDefinitions
{
#if REPEATED_MEMBER // declared again, and filled, by CidDefinitions.StandardFonts.cs' static constructor
	/// <summary>
	/// One dictionary shared by every instance; keys compare by exact, case-sensitive ordinal
	/// match.
	/// </summary>
	private static Dictionary<string, CidDefinitions> itemsByName = new Dictionary<string, CidDefinitions>();
#endif
	/// <summary>
	/// Key for this definition in the shared dictionary.
	/// </summary>
	private string name;
}
