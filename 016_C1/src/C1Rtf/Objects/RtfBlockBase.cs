namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents page characters.
	/// </summary>
	internal abstract class RtfBlockBase : RtfContainer, RtfContainer2
	{
		internal RtfBlockBase()
			: base()
		{

		}

		#region ** Implements IRtfMovableObject.

		RtfElement RtfContainer2.Current
		{
			get
			{
				return ActiveItem;
			}
		}

		#endregion
	}

	/// <summary>
	/// Inserts the physical page number.
	/// 
	/// Example
	///     {\pard \qc\rtlch\langfe1042\ltrch\af0\afs24\lang1042\ab\dbch\af13\langfe1042\insrsid16580537\charrsid16580537 Page \field{\*\fldinst PAGE }{\fldrslt  2}}
	/// </summary>
	internal class RtfHeaderGroup : RtfBlockBase
	{
		internal RtfHeaderGroup()
			: base()
		{
		}
	}

	/// <summary>
	/// Inserts the number of pages in the file.
	/// 
	/// Example
	///     {\pard \qc\rtlch\langfe1042\ltrch\af0\afs24\lang1042\ab\dbch\af13\langfe1042\insrsid16580537\charrsid16580537 Page \field{\*\fldinst PAGE }{\fldrslt  2}}
	/// </summary>
	internal class RtfFooterGroup : RtfBlockBase
	{
		internal RtfFooterGroup()
			: base()
		{
		}
	}
}
