// Written from its callers (464's C1NumericBox, 171's C1EditableContentControl and C1StopsSlider, 157's colour
// picker): the template part that shows a control's validation state; its look is its template's.
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Input
{
    /// <summary>Shows the validation state of the control whose template holds it.</summary>
    public class C1ValidationDecorator : Control, System.IDisposable
    {
        /// <summary>Releases the decorator (the numeric box disposes its template parts).</summary>
        public void Dispose()
        {
        }

        static C1ValidationDecorator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ValidationDecorator), new FrameworkPropertyMetadata(typeof(C1ValidationDecorator)));
        }
    }
}
