////////////// DO NOT EDIT !!!! /////////////////
namespace C1.LightSwitch.Chart
{
  static class VersionInfo
  {
    public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
    public const string Product = "VelteNor Chart for LightSwitch";
    public const string Company = "GrapeCity, Inc.";
  }
}
