using System.Reflection;

[assembly: AssemblyVersion("2.0.20213.532")]
