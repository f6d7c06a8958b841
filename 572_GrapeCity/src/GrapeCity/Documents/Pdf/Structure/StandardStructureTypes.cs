namespace GrapeCity.Documents.Pdf.Structure
{
    /// <summary>
    /// The values are written to the file as structure type names, so they must keep this exact
    /// spelling.
    /// </summary>
    internal static class StandardStructureTypes
    {
        /// <summary>
        /// Indicates that content items were marked as artifacts (background images, pagination etc.).
        /// </summary>
        public const string Artifact = "Artifact";

        /// <summary>
        /// Document must be the root element, as the comment below states.
        /// </summary>
        public static class GroupingElements
        {
            /// <summary>
            /// A complete document. The structure element that represents Document must be the root of the structure hierarchy.
            /// </summary>
            public const string Document = "Document";

            /// <summary>
            /// A large-scale division of a document.
            /// </summary>
            public const string Part = "Part";

            /// <summary>
            /// A section of purely artistic (non-textual) content, such as an illustration or background graphic.
            /// </summary>
            public const string Art = "Art";
        }
    }
}
