/*
 * An object with no content of its own, used only for its size: one constructor sets both width
 * and height, another sets only the height.
 */
namespace C1.FenleVelClient
{
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.FenleVelClient.Serialization;

	/// <exclude/>
	internal class RenderEmpty : RenderObject
	{
		#region Constructors
		#region Constructors
		public RenderEmpty() : this((C1PrintDocument)null)
		{
		}

		public RenderEmpty(Unit width, Unit height) : this((C1PrintDocument)null)
		{
			this.Width = width;
			this.Height = height;
		}

		public RenderEmpty(Unit x) : this((C1PrintDocument)null)
		{
			// Width keeps its default, which is Auto in the base class.
			this.Height = x;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument doc) : base(doc)
		{
		}
		#endregion
		#endregion
	}
}
