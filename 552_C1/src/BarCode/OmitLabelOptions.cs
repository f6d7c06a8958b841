// Written for 552_C1 from its caller (RenderBufferOmitLabel, which tests each flag alone): no part declares it.
using System;

namespace C1.BarCode
{
    /// <summary>
    /// The label characters a bar code leaves out of its caption.
    /// </summary>
    [Flags]
    public enum OmitLabelOptions
    {
        None = 0,
        OmitLabel = 1,
        OmitCheckSumLabel = 2,
    }
}
