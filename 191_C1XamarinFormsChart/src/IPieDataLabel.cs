/*
 * Declares pie data label settings: content text, a PieLabelPosition, border and connecting-line
 * switches, an integer offset and an overlap policy.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPieDataLabel : IStyleProvider
    {
        string Content { get; set; }

        PieLabelPosition Position { get; set; }

        bool Border { get; set; }

        bool ConnectingLine { get; set; }

        int Offset { get; set; }

        PieLabelOverlapping Overlapping { get; set; }
    }
}
