// Written for 552_C1 from its callers (ModuleSize, QuietZone, the options and BarCodeBase): no UWP part declares it.
namespace C1.BarCode
{
    /// <summary>
    /// Receives the change of a value from ModuleSize, QuietZone and the options.
    /// </summary>
    public interface INotify
    {
        void ChangeValue(object sender);
    }
}
