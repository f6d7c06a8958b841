/*
 * Exposes a fixed key string to code within the same assembly.
 */
namespace C1.Util.Licensing
{
  #region Private
  internal static class RuntimeKey
  {
    internal static string Key
    {
      get
      {
        return "RUNTIME_LICENSE_KEY_PLACEHOLDER";
      }
    }

  }
  #endregion
}
