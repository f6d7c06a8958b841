/*
 * Collects fixed strings and numbers for license checks, registry keys, config file names, web
 * links and studio detection, all as compile-time constants. It also offers one computed property
 * that builds an HTML comment naming the running assembly and its version. Every link is built
 * from a single root constant, so the whole link set moves with that root. No member holds state,
 * so the values can be read in any order.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win
{
    /// <summary>
    /// Holds only constants and one static property with no instance data, so nothing here ever
    /// needs an instance.
    /// </summary>
    internal class LicInfoStrings
    {

        #region constants

        // registry & license info 
        internal const String EvalLicenseKey			= "eval";
        internal const string InternalLicenseKey		= "int";
        internal const string InternalCompanyName		= "VelteNor LLC";
        internal const string InternalCustomerName		= "(unknown)";
        internal const string DevEnvCfgFileName			= "devenv.exe.config";
        internal const string WebMatrixCfgFileName		= "webmatrix.exe.config";
        internal const string BdsCfgFileName			= "bds.exe.config";

        internal const string EnterpriseGUID		    = "724E8A91-AF12-4a3b-9AEB-EF89612E692E"; 
        internal const string EntLicRegValueName		= "1";
        internal const string ProductSupportSuffix	    = "?subject=";
        internal const string LicenseRegKey			    = "Licenses";

        internal const string LicKeyTrigger				= "\x04\x02";

        // URLs 
        internal const string urlRoot = "http://www.vendor.example/"; 
        // primary links
        internal const string urlHome				= urlRoot + "default.aspx";
        /// <summary>
        /// Each link joins urlRoot and a path at compile time, so changing urlRoot changes every
        /// link below it.
        /// </summary>
        internal const string urlUpdates			= urlRoot + "downloads";
        internal const string urlNewsgroup			= urlRoot + "forums";
        internal const string urlWebStore			= urlRoot + "store";
        internal const string urlResellers			= urlRoot + "resellers";
        internal const string urlContactUs			= urlRoot + "ContactUs";
        internal const string urlSupportOptions		= urlRoot + "Support";
        // other 
        internal const string urlRegister			= urlRoot + "register";
        /// <summary>
        /// This holds the same path as urlWebStore, so both lead to the same page.
        /// </summary>
        internal const string urlPurchase			= urlRoot + "store";
        internal const string urlEULA				= urlRoot + "EULA";
        internal const string urlSubmitIncident		= urlRoot + "SubmitIncident";
        // component-specific links
        internal const string urlVersionHistoryInfo		= urlRoot + "redirector/webredirector.aspx?RedirectCode=c1versionhistory";

        // usage tracking
        internal const string strUsageTrackingKey = "Software\\VelteNor\\CtrlUsage";
        internal const int MaxLicenseVersion = 1;

        // studio GUIDs
        internal const string dotNET_StudioGUID	    = "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
        internal const string ASPdotNET_StudioGUID	= "08F7D405-7096-4b5f-A288-F749B8C83E6A";
        internal const string Mobile_StudioGUID		= "5C114645-719C-4545-891F-1DE9152952A4";

        // findwhat
        internal const string StudioNameFindWhat    = ".NET";
        internal const string ASPStudioName			= "ASP.NET";
        internal const string MobileStudioName		= "Mobile Devices";

        #endregion

        #region Web license usage comment syntax
        // web license uses this to gen html comments that appear in the web 
        // page, to help answer tech support questions 
        // /////////////////////////////////////////////////////////////////////

        internal static string WebControlComment
        {
            get
            {
                string[] arrAssembly;

                try
                {
                    arrAssembly = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(",=".ToCharArray());
                     return "<!-- " 
                            + arrAssembly[0] 
                            + ", " 
                            + arrAssembly[2]
                            + "  http://www.vendor.example/ -->";
                }
                catch { }
        
                // If the split yields too few parts, or any other exception occurs, the catch
                // falls through to this shorter comment without assembly details.
                return "<!-- http://www.vendor.example/ -->";
                
            }
        }

        #endregion //Web license usage
    }
}
