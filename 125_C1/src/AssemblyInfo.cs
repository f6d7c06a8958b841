using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Resources;

[assembly: ComVisibleAttribute(false)]
[assembly: AssemblyConfigurationAttribute("Release")]
[assembly: AssemblyCompanyAttribute("VelteNor a division of GrapeCity, Inc.")]
[assembly: AssemblyProductAttribute("SuperTooltip.NET 4.0 for WinForms")]
[assembly: AssemblyCopyrightAttribute("Copyright (c) VelteNor a division of GrapeCity, Inc. All rights reserved.")]
[assembly: AssemblyTrademarkAttribute("VelteNor is a registered trademark of GrapeCity, Inc.")]
[assembly: AssemblyCultureAttribute("")]
[assembly: AssemblyVersionAttribute("4.0.20153.110")]
[assembly: AssemblyFileVersionAttribute("4.0.20153.110")]

[assembly: AssemblyDescriptionAttribute("")]
