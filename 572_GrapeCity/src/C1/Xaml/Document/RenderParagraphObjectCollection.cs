namespace C1.Xaml.Document {
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Represent collection of render paragraph objects.
	/// </summary>
	/// <remarks>
	/// This type is used internally.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraphObjectCollection : DocumentObjectCollection<RenderParagraphObject> {

		#region Public interface

		/// <summary>
		/// Gets owner of the object, <see cref="RenderParagraph"/>.
		/// </summary>
		public RenderParagraph Owner {
			get { return (RenderParagraph)base.Owner; }
			internal set { base.Owner = value; }
		}

		#endregion Public interface

		#region Non-public interface

		protected override void SetOwner(object value) {
			// Null is allowed so the collection can be detached from its paragraph; any owner that
			// is not a RenderParagraph is rejected, which keeps the cast in the Owner getter
			// valid.
			if(value != null && (!(value is RenderParagraph))) {
				throw new ArgumentException();
			}
			base.SetOwner(value);
		}

		#endregion Non-public interface
	}
}
