// Written from its caller (PdfPageElement's /Btn fields: push buttons, check boxes, radio buttons): the button control
// of a form field, made once per widget annotation and kept with it, sized to the widget's /Rect and placed through
// the page's transform like the list and combo boxes beside it. The WPF report viewer's counterpart is 176_C1's; here
// the creator's callback runs after the control has its transform (a UWP element has none before), which the
// callers' AlignAtCenter scales.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.PdfViewer
{
    partial class PdfPageElement
    {
        private T ShowFormButton<T>(Dictionary<string, object> annot, Action<Control> onCreateControl = null) where T : ButtonBase, new()
        {
            if (this._dicFormFieldControl[annot] == null)
            {
                var button = new T();
                button.IsTabStop = false;
                this.SetElementSize(button, annot);
                this.InitElementTransform(annot, button);
                if (onCreateControl != null)
                    onCreateControl(button);
                this._dicFormFieldControl[annot] = button;
            }
            var result = this._dicFormFieldControl[annot] as T;
            Canvas.SetZIndex(result, 1);
            result.BorderThickness = new Thickness(0);
            return result;
        }
    }
}
