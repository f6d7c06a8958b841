namespace C1.C1Rtf.Objects
{
    /// <summary>
    /// Common base for page, line and column breaks.
    /// </summary>
    public abstract class RtfBreak : RtfObject, IDocumentContent, IContent
    {
        #region ** object creator

        // prevent to crate instanse out of namespace
        internal RtfBreak()
        {
        }

        internal RtfBreak(RtfObject owner)
            : base(owner)
        {
        }

        #endregion
    }
}
