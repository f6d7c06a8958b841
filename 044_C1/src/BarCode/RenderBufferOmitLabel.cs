/*
 * Wraps another render buffer and forwards every call to it unchanged, except label characters.
 * AppendLabel and AppendChecksumLabel are dropped when the matching OmitLabelOptions flag is set.
 * Bar patterns, guard state and Items therefore come straight from the wrapped buffer.
 */
using System;
using System.Collections.Generic;

namespace C1.BarCode
{
    internal class RenderBufferOmitLabel : IBarcodeRenderBuffer
    {
        private readonly IBarcodeRenderBuffer _buffer;
        private readonly OmitLabelOptions _options;

        public RenderBufferOmitLabel(IBarcodeRenderBuffer buffer, OmitLabelOptions options)
        {
            // Only the wrapped buffer is required; options may hold any combination of flags,
            // including none.
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            _buffer = buffer;
            _options = options;
        }

        public bool AppendPattern505(string data505)
        {
            return _buffer.AppendPattern505(data505);
        }

        public bool AppendPattern93(string data93)
        {
            return _buffer.AppendPattern93(data93);
        }

        public void Reset()
        {
            _buffer.Reset();
        }

        public void GuardBar(bool startEnd)
        {
            _buffer.GuardBar(startEnd);
        }

        public bool AppendPatternS2(string dataS2)
        {
            return _buffer.AppendPatternS2(dataS2);
        }

        public bool AppendPatternS4(string dataS4)
        {
            return _buffer.AppendPatternS4(dataS4);
        }

        public IEnumerable<RenderBuffer.BufferItem> Items
        {
            get { return _buffer.Items; }
        }

        public void AppendLabel(char ch)
        {
            // Each flag is tested on its own, so OmitLabel alone still lets checksum characters
            // through AppendChecksumLabel.
            if((_options & OmitLabelOptions.OmitLabel)==0)
                _buffer.AppendLabel(ch);
        }

        public void AppendChecksumLabel(char ch)
        {
            if((_options & OmitLabelOptions.OmitCheckSumLabel) == 0)
                _buffer.AppendChecksumLabel(ch);
        }
    }
}
