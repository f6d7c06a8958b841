using System.Drawing;
using DorviRo;

namespace C1.Win.Chart
{
    /// <summary>
    /// Provides arguments for an event that occurs whenever a data label is rendered.
    /// </summary>
    public class RenderDataLabelEventArgs : RenderSymbolEventArgs
    {
        /// <summary>
        /// Gets or sets the text to be displayed in data label.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// series must be a Series, otherwise the cast throws InvalidCastException. text is stored
        /// as given and may be changed by handlers.
        /// </summary>
        internal RenderDataLabelEventArgs(IRenderEngine engine, string text, ISeries series, int index, PointF point)
            : base(engine, (Series)series, index, point)
        {
            Text = text;
        }
    }
}
