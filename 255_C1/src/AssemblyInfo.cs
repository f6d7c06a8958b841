using System.Reflection;

[assembly: AssemblyVersion("4.5.20202.451")]
