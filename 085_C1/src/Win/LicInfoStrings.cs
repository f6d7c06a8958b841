using System;
using System.Reflection;

namespace C1.Win
{
/// <summary>
/// Provide a set of constants related to licensing.
/// </summary>
    internal class LicInfoStrings
    {
        //fields used in license registry keys
        internal const string EvalLicenseKey		= "eval";
        internal const string InternalLicenseKey	= "int";

        internal const string InternalCompanyName	= "VelteNor LLC";
        internal const string InternalCustomerName	= "(unknown)";

        // .cfg & Studio names
        internal const string DevEnvCfgFileName     = "devenv.exe.config";
        internal const string WebMatrixCfgFileName  = "webmatrix.exe.config";
        internal const string BdsCfgFileName        = "bds.exe.config";

        // Enterprise Licensing
        internal const string EnterpriseGUID        = "724E8A91-AF12-4a3b-9AEB-EF89612E692E";
        /// <summary>
        /// This is the registry value name that goes with EnterpriseGUID.
        /// </summary>
        internal const string EntLicRegValueName    = "1";

        //product support suffix
        internal const string ProductSupportSuffix  = "?subject=";

        //license namespace Keys
        internal const string LicenseRegKey	        = "Licenses";

        // Usage Tracking:
        // URLs
        internal const string urlRoot               = "http://www.veltenor.example/";
        internal const string urlHome				= "http://www.veltenor.example/default.aspx";                            //Home
        internal const string urlUpdates			= "http://www.veltenor.example/downloads";    //Product Updates
        internal const string urlNewsgroup			= "http://www.veltenor.example/forums"; //Product Newsgroup
        internal const string urlWebStore			= "http://www.veltenor.example/store";                  //Web Store
        internal const string urlResellers			= "http://www.veltenor.example/resellers";                                          //Resellers
        internal const string urlContactUs			= "http://www.veltenor.example/ContactUs";    //Contact Us
        internal const string urlSupportOptions		= "http://www.veltenor.example/Support";        //support options
        internal const string urlRegister			= "http://www.veltenor.example/register";     //register page
        /// <summary>
        /// This link is the same as urlWebStore, so purchase and store links lead to the same page.
        /// </summary>
        internal const string urlPurchase			= "http://www.veltenor.example/store";             //Web Store
        internal const string urlEULA				= "http://www.veltenor.example/EULA";                       //License Agreement
        internal const string urlSubmitIncident		= "http://www.veltenor.example/SubmitIncident";         //submit incident
        internal const string urlVersionHistoryInfo	= "http://www.veltenor.example/redirector/webredirector.aspx?RedirectCode=c1versionhistory";

        /// <summary>
        /// This is a relative path with no hive, so whoever opens it picks the registry root.
        /// </summary>
        internal const string strUsageTrackingKey	= @"Software\VelteNor\CtrlUsage";

        // Licensing versions
        internal const int MaxLicenseVersion        = 1;

        // studio GUIDs (used as aliases)
        internal const string dotNET_StudioGUID     = "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
        internal const string ASPdotNET_StudioGUID  = "08F7D405-7096-4b5f-A288-F749B8C83E6A";
        internal const string Mobile_StudioGUID     = "5C114645-719C-4545-891F-1DE9152952A4";

        // studio names
        internal const string StudioNameFindWhat    = ".NET";
        /// <summary>
        /// These labels are matched against the studio GUID aliases above, paired by position.
        /// </summary>
        internal const string ASPStudioName			= "ASP.NET";
        internal const string MobileStudioName		= "Mobile Devices";

        // License key trigger
        internal const string LicKeyTrigger = "\u0004\u0002";

        //standard web control comment: includes name and version.  Helps us to track which customers are using which version
        internal static string WebControlComment
        {
            // The value is rebuilt on every read because the version comes from the executing
            // assembly at run time.
            get
            {
                try
                {
                    // Assembly.FullName has the form "Name, Version=x.y.z.w, Culture=...,
                    // PublicKeyToken=...". Splitting on both ',' and '=' makes words[0] the
                    // assembly name and words[2] the version number, so the order of these fields
                    // must not change.
                    string[] words = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(",=".ToCharArray());
                    return "<!-- " + words[0] + ", " + words[2] + "  http://www.veltenor.example/ -->";
                }
                catch
                {
                    // This is reached if the split yields fewer than three parts, leaving words[2]
                    // out of range, or if reflection throws. The fallback keeps the link so the
                    // page always gets a comment.
                    return "<!-- http://www.veltenor.example/ -->";
                }
            }
        }
    }
}
