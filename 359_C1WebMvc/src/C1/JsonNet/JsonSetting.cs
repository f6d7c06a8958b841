/*
 * Settings for JSON reading and writing; skipping default values and skipping reference loops are
 * both on from construction.
 */
using System.Linq;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
  public class JsonSetting : BaseSetting
  {
    public JsonSetting()
    {
      SkipIsDefault = true;
      SkipReferenceLoop = true;
    }

    public bool IsPropertyNameCamel { get; set; }
    public bool SkipIsDefault { get; set; }
    public bool IsJavascriptFormat { get; set; }
    public bool SkipReferenceLoop { get; set; }

    public JsonResolver Resolver
    {
      set
      {
        // Setting replaces every resolver in the list with this one; getting returns the first, or
        // null if that one is not a JsonResolver.
        Resolvers.Clear();
        Resolvers.Add(value);
      }
      get { return Resolvers.FirstOrDefault() as JsonResolver; }
    }
  }
}
