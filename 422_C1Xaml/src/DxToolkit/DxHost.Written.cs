// Written for the build from its callers (no part holds this half of the partial class DxHost): the host's Dispose,
// which DxHost.cs declares through IDisposable and PageSetHost overrides. It stops the extra rendering thread and
// releases the device and device-independent resources, in that order.
namespace C1.Xaml.DxToolkit
{
    internal abstract partial class DxHost
    {
        public virtual void Dispose()
        {
            StopExtraThread();
            DiscardDeviceResources();
            DiscardDeviceIndependentResources();
        }
    }
}
