using System;

namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a hyperlink element that start or ends a link region.
	/// </summary>
    public class HyperlinkElement : Element
    {
		private string _href;	// HREF attribute
		private string _target;	// TARGET attribute
		private string _name;	// NAME attribute
		private bool _start;	// True for start elements

		/// <summary>
		/// Initializes a new instance of an <see cref="HyperlinkElement"/>.
		/// </summary>
		public HyperlinkElement()
		{
			// Markers only delimit a link range and draw nothing themselves.
			Visible = false;
		}

		/// <summary>
		/// The HRef, Target and Name getters never return null; an unset value reads as an empty
		/// string.
		/// </summary>
		public string HRef
		{
			get { return (_href != null) ? _href : String.Empty; }
			set { _href = value; }
		}

		public string Target
		{
			get { return (_target != null) ? _target : String.Empty; }
			set { _target = value; }
		}

		public string Name
		{
			get { return (_name != null) ? _name : String.Empty; }
			set { _name = value; }
		}

		public bool Start
		{
			get { return _start; }
			set { _start = value; }
		}
	}
}
