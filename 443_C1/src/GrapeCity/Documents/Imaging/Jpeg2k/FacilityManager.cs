/*
 * Returns the logger that code in this namespace writes messages to.
 */
namespace GrapeCity.Documents.Imaging.Jpeg2k
{
  internal static class FacilityManager
  {
    public static IMsgLogger getMsgLogger()
    {
      return DotnetMsgLogger.Instance;
    }
  }
}
