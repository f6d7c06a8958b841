using System;
using System.Reflection;
using System.Resources;

[assembly: AssemblyTitle("C1.BeldaTor")]
[assembly: AssemblyDescription("Document reporting components for WPF and Winforms.")]
[assembly: AssemblyCompany("VelteNor (a division of GrapeCity)")]
[assembly: AssemblyProduct("VelteNor Studio")]
[assembly: AssemblyCopyright("Copyright (C) GrapeCity, Inc. All rights reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: System.Runtime.InteropServices.ComVisible(false)]
[assembly: System.CLSCompliant(true)]
[assembly: System.Reflection.AssemblyVersion("4.0.20212.513")]
[assembly: System.Reflection.AssemblyFileVersion("4.0.20212.513")]
[assembly: System.Reflection.AssemblyInformationalVersion("4.0.20212.513 Build-102")]
[assembly: System.Resources.NeutralResourcesLanguageAttribute("en")]
