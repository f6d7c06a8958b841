using System;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Reflection;
using System.Runtime.InteropServices;
using C1.Util.Design.Floaties;

[assembly: FileIOPermission(SecurityAction.RequestMinimum, Unrestricted=true)]
[assembly: PermissionSet(SecurityAction.RequestMinimum, Name="FullTrust")]
[assembly: SecurityCritical()]
[assembly: AssemblyVersion("2.0.20213.532")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
[assembly: AssemblyCompany("GrapeCity, inc.")]
[assembly: AssemblyCopyright("Copyright (C) 1987 - 2021 GrapeCity, inc. All rights reserved.")]
[assembly: InternalsVisibleTo("C1.Win.C1Ribbon.4.WPF")]
[assembly: AssemblyTitle("C1Ribbon")]
[assembly: AssemblyProduct("VelteNor Studio for WinForms")]
[assembly: AssemblyInformationalVersion("2.0.20213.532")]
[assembly: AllowPartiallyTrustedCallers()]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyDescription("Ribbon for WinForms and WPF developers")]
