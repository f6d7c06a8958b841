using System;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// <see cref="NormeRel.BeforeModeChange"/> event data.
	/// </summary>
	public class BeforeModeChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Both values can be changed by handlers before the mode switch happens.
		/// </summary>
		EditorMode m_newMode;
		string m_htmlString;

		public BeforeModeChangeEventArgs(EditorMode newMode, string htmlString)
		{
			m_newMode = newMode;
			m_htmlString = htmlString;
		}
		
		/// <summary>
		/// Gets or sets a new design mode that the editor is about to switch to.
		/// </summary>
		public EditorMode NewMode { get { return m_newMode; } set { m_newMode = value; } }

		/// <summary>
		/// Gets or sets a current HTML string.
		/// </summary>
		public string HtmlString { get { return m_htmlString; } set { m_htmlString = value; } }
	}
}
