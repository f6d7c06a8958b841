// Written from its callers (MetafileRenderer: new DeviceContext(usePrinter), GetHdc, Dispose): the device context a
// metafile is played into. No part declares it; it is the reference device context (C1.Util.ReferenceDC) under the
// name this naming scheme calls it by.
using System;

namespace Rendering.Util
{
    internal class DeviceContext : C1.Util.ReferenceDC
    {
        public DeviceContext(bool usePrinter) : base(usePrinter)
        {
        }

        public IntPtr GetHdc()
        {
            return Hdc;
        }
    }
}
