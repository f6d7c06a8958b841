using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Util.Licensing;


namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the variety of hit test that can occur when checking a point on the <see cref="C1TopicBar"/>.
	/// </summary>
	public struct C1TopicBarHitTestInfo
	{
		/// <summary>
		/// The type of hit test information.
		/// </summary>
		public readonly C1TopicBarHitTestTypeEnum Type;

		/// <summary>
		/// The <see cref="C1TopicPage"/> that is associated with the hit test.
		/// </summary>
		public readonly C1TopicPage Page;

		/// <summary>
		/// The <see cref="C1TopicLink"/> that is associated with the hit test.
		/// </summary>
		public readonly C1TopicLink Link;

		/// <summary>
		/// Initializes a new instance of a <see cref="C1TopicBarHitTestInfo"/>.
		/// </summary>
		/// <param name="type">The type of hit test information.</param>
		/// <param name="page">The page associated with the hit test.</param>
		/// <param name="link">The link associated with the hit test.</param>
		internal C1TopicBarHitTestInfo(C1TopicBarHitTestTypeEnum type, C1TopicPage page, C1TopicLink link)
		{
			// A struct constructor must assign every field before it returns, and readonly fields
			// can only be set here, so all three are assigned. Because the constructor is
			// internal, outside code can only make default instances, whose Page and Link are null
			// and Type is the enum's zero value.
			Type = type;
			Page = page;
			Link = link;
		}
	}
}
