// In no part: the kind and flags of the PDF form field an input control becomes (015's RenderInput kinds,
// 519's and 019's input controls), as their fragments write them into the page's metafile comment for the PDF
// exporter (015's RenderInputFragment writes them as integers; the exporters read them as the PDF writer's field
// types, numbered alike: 019's and 260's PdfFieldType, 019's PdfAcrofieldFlags). The recoveries name some kinds
// differently: Unknown is None, Button is PushButton, Choice is Combo.
using System;

namespace C1.FenleVel
{
    /// <summary>The kind of PDF form field an input control becomes.</summary>
    internal enum TorveRexAcrofieldType
    {
        None = 0,
        PushButton = 1,
        CheckBox = 2,
        RadioButton = 3,
        Text = 4,
        Combo = 6,
        Unknown = None,
        Button = PushButton,
        Choice = Combo,
    }

    /// <summary>The flags of a PDF form field (the PDF's /Ff bits).</summary>
    [Flags]
    internal enum TorveRexAcrofieldFlags
    {
        None = 0,
        ReadOnly = 0x0001,
        Password = 0x2000,
    }
}
