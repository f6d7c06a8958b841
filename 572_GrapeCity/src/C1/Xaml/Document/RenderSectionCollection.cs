namespace C1.Xaml.Document {
	using System.ComponentModel;

	/// <summary>
	/// Represent ordered collection of rendered pages.
	/// </summary>
	/// <remarks>
	/// This type is used internally.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderSectionCollection : RenderObjectCollection {

		/// <summary>
		/// These indexers hide the base ones and cast each item to RenderSection; an item of any
		/// other type throws InvalidCastException on read.
		/// </summary>
		new public RenderSection this[int index] {
			get { return (RenderSection)base[index]; }
			set { base[index] = value; }
		}
		/// <summary>
		/// Lookup by name has only a getter here.
		/// </summary>
		new public RenderSection this[string name] {
			get { return (RenderSection)base[name]; }
		}
	}
}
