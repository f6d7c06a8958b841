using System;
using System.Web.UI.HtmlControls;

namespace C1.Web.UI.Controls.C1Splitter
{
	#region ** C1Splitter serializer
	/// <summary>
	/// Provides methods that serialize or deserialize a <see cref="C1Splitter"/>.
	/// </summary>
	public class C1SplitterSerializer : C1BaseSerializer<C1Splitter, object, object>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1SplitterSerializer"/> class.
		/// </summary>
		/// <param name="obj">The object to be serialized.</param>
		public C1SplitterSerializer(Object obj)
			: base(obj)
		{ 
		}
	}
	#endregion
}
