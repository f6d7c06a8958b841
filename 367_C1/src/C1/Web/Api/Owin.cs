/*
 * Maps app-relative paths onto the app domain's base directory by removing every "~/" and then
 * combining, so "~/data/a.json" resolves under that directory.
 */
using System;
using System.IO;

namespace C1.Web.Api
{
    public static class Owin
    {
        public static string GetApplicationRoot()
        {
            return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }

        public static string MapPath(string path)
        {
            return Path.Combine(GetApplicationRoot(), path.Replace("~/", ""));
        }
    }
}
