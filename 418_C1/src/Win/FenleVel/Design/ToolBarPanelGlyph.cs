namespace C1.Win.FenleVel.Design
{
    using System.Windows.Forms;
    using System.Drawing;

    /// <summary>
    /// A glyph, which corresponds to toolstrip panel of PrintPreviewControl.
    /// </summary>
    /// <remarks>
    /// Selecting a glyph of class will select the toolstrip panel in load property grid.
    /// </remarks>
    internal class ToolBarPanelGlyph : DesignerAreaGlyph
    {
        #region Construction

        public ToolBarPanelGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{  
		}
	
		#endregion
	
		#region Accessing Properties
	
        /// <summary>
        /// Gets an owner C1PrintPreviewControl for the glyph.
        /// </summary>
        public C1PrintPreviewControl Control
        {
            // Null when there is no designer or the designed control is not a
            // C1PrintPreviewControl.
            get
            {
                if (this.Designer != null)
                    return this.Designer.Control as C1PrintPreviewControl;
                return null;
            }
        } 
	
		#endregion

        #region Overrides

        /// <summary>
        /// Overridden. Access.
        /// </summary>
        public override string StatusText
        {
            get
            {
                return DesignStrings.PrintPreviewControl.Design.ToolStripStatus;
            }
        }

        /// <summary>
        /// Overridden. Calculates area for highlighting.
        /// </summary>
        /// <returns></returns>
        protected override Rectangle[] GetAreas()
        {
            // A hidden top panel gets no highlight area.
            if (this.Control == null || !this.Control.TopToolStripPanelVisible)
                return null;

            // The panel's own client rectangle is taken through screen coordinates into the
            // control's client space and then into adorner space.
            Rectangle rect = this.ControlToAdornerWindow(
                this.Control.RectangleToClient(this.Control.TopToolStripPanel.RectangleToScreen(
                new Rectangle(Point.Empty, this.Control.TopToolStripPanel.Size))));
            return new Rectangle[] { rect };
        }
        #endregion
    }
}
