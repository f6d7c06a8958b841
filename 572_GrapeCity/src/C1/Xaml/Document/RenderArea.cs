namespace C1.Xaml.Document {
	using System.ComponentModel;

    /// <summary>
    /// Represent an unordered collection of render objects and sections.
    /// </summary>
    /// <remarks>
    /// This type is used internally.
    /// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderArea : RenderContainer {

        /// <summary>
        /// Returns a new empty area of the same runtime type, so a copy of an area stays a
        /// RenderArea rather than a base container.
        /// </summary>
        public override object CreateSame() {
            return new RenderArea();
        }
    }
}
