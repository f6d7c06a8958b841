using System.Drawing.Design;
using System.Windows.Forms;
using Win.LandeRo.LandeRoBase;

namespace Win.LandeRo
{
	/// <summary>
	/// Represents two string values
	/// </summary>
	public class StringPair
	{
		#region Private Fields

		private string m_String1 = string.Empty;
		private string m_String2 = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the StringPair class with specified values
		/// </summary>
		/// <param name="str1">Pair first element</param>
		/// <param name="str2">Pair second element</param>
		public StringPair(string str1 , string str2)
		{
			m_String1 = str1;
			m_String2 = str2;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets first element of pair
		/// </summary>
		public string String1
		{
			get { return m_String1; }
			set { m_String1 = value; }
		}
		/// <summary>
		/// Get or sets second element of pair
		/// </summary>
		public string String2
		{
			get { return m_String2 ; }
			set { m_String2 = value; }
		}

		#endregion
	}
}
