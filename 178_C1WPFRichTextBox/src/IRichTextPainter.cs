using System;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Specifies property that allows painter replacement.
    /// </summary>
    public interface IRichTextPainter
    {
        /// <summary>
        /// Overrides this method to draw content before control's rendering.
        /// </summary>
        /// <param name="context"></param>
        void Paint(C1PaintingContext context);
        /// <summary>
        /// Overrides this method to draw elements on a particular line.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="line"></param>
        void PaintInline(C1PaintingContext context, C1Line line);

        /// <summary>
        /// Occurs when painters change.
        /// </summary>
        event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
    }
}
