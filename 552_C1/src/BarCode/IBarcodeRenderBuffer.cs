// Written for 552_C1 from its implementers (RenderBuffer, RenderBufferOmitLabel): no part declares it.
using System.Collections.Generic;

namespace C1.BarCode
{
    /// <summary>
    /// Where an engine puts its bars and label characters: the bar patterns, the guard bars and the caption text.
    /// </summary>
    internal interface IBarcodeRenderBuffer
    {
        bool AppendPattern505(string data505);
        bool AppendPattern93(string data93);
        void GuardBar(bool startEnd);
        bool AppendPatternS2(string dataS2);
        bool AppendPatternS(string dataS);
        bool AppendPatternS4(string dataS4);
        bool AppendPattern412(string data412);
        IEnumerable<RenderBuffer.BufferItem> Items { get; }
        void AppendLabel(char ch);
        void AppendChecksumLabel(char ch);
    }
}
