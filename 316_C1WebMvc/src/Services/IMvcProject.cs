/*
 * Read-only flags that describe the project, plus its Entity Framework Core version as a
 * System.Version.
 */
using System;

namespace C1.Web.Mvc.Services
{
    public interface IMvcProject
    {
        bool IsAspNetCore { get; }

        bool IsRazorPages { get; }

        bool IsCs { get; }

        Version EntityFrameworkCoreVersion { get; }
    }
}
