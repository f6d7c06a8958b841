/*
 * Wraps another render buffer and forwards each pattern, guard-bar and Items call unchanged,
 * filtering only label characters by OmitLabelOptions. Plain label characters are dropped when
 * OmitLabel is set, and checksum characters when OmitCheckSumLabel is set. The two flags are
 * tested independently, so OmitLabel alone still passes checksum characters on.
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
            // Rejecting a null inner buffer here lets every forwarding call use _buffer without
            // further checks.
            if (buffer == null) {
                throw new ArgumentNullException("buffer");
            }
            _buffer = buffer;
            _options = options;
        }

        #region IBarcodeRenderBuffer members

        #region append pattern

        public bool AppendPattern505(string data505)
        {
            return _buffer.AppendPattern505(data505);
        }
        
        public bool AppendPattern93(string data93)
        {
            return _buffer.AppendPattern93(data93);
        }

        public void GuardBar(bool startEnd)
        {
            _buffer.GuardBar(startEnd);
        }

        public bool AppendPatternS2(string dataS2)
        {
            return _buffer.AppendPatternS2(dataS2);
        }

        public bool AppendPatternS(string dataS)
        {
            return _buffer.AppendPatternS(dataS);
        }
        public bool AppendPatternS4(string dataS4)
        {
            return _buffer.AppendPatternS4(dataS4);
        }

        public bool AppendPattern412(string data412)
        {
            return _buffer.AppendPattern412(data412);
        }

        #endregion

        public IEnumerable<RenderBuffer.BufferItem> Items
        {
            get
            {
                return _buffer.Items;
            }
        }

        public void AppendLabel(char ch)
        {
            // Tests the flag bit rather than comparing for equality, so OmitLabel suppresses
            // labels even when combined with other options.
            if ((_options & OmitLabelOptions.OmitLabel) == 0)
            {
                _buffer.AppendLabel(ch);
            }
        }

        public void AppendChecksumLabel(char ch)
        {
            if ((_options & OmitLabelOptions.OmitCheckSumLabel) == 0)
            {
                _buffer.AppendChecksumLabel(ch);
            }
        }
        #endregion
    }
}
