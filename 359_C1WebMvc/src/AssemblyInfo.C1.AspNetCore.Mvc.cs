[SmartAssembly.Attributes.DoNotObfuscateType]
static class AssemblyInfo
{
    /// <summary>
    /// Kept as a compile-time constant, so it is copied into any assembly that references it.
    /// </summary>
    public const string Version = "3.0.20222.340";

    public const string NamePrefix = "C1.AspNetCore.Mvc";

    public const string CopyRight = "(c) GrapeCity, Inc.. All rights reserved.";
}
