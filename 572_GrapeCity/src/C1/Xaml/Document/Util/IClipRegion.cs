using System;

namespace C1.Xaml.Document.Util
{
    // Written from its callers (C1Graphics.SetClip, CreateClipRegion, the graphics' clip regions): a clip region that a
    // graphics creates and sets; it holds native resources, so it is disposed.
    public interface IClipRegion : IDisposable
    {
    }
}
