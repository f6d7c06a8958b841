/*
 * A render object with no content of its own. It reserves space through a given width and height,
 * or carries a page break through BreakAfter. Every public constructor chains to the document
 * constructor with no document and then sets only the values it was given.
 */
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderEmpty : RenderObject
    {
        #region Constructors

        public RenderEmpty()
            : this(null)
        {
        }

        public RenderEmpty(Unit width, Unit height)
            : this(null)
        {
            this.Width = width;
            this.Height = height;
        }

        public RenderEmpty(Unit height)
            : this(null)
        {
            this.Height = height;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderEmpty(C1PrintDocument document)
            : base(document)
        {
        }

        public RenderEmpty(BreakEnum brk)
            : this(null)
        {
            base.BreakAfter = brk;
        }

        #endregion

        #region Overridden methods

        protected override RenderObject CreateSame()
        {
            return new RenderEmpty(this.Document);
        }

        #endregion
    }
}
