using System;
using System.Reflection;
using System.CodeDom.Compiler;

namespace C1.ExpressionEditor.Localization
{
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class RuntimeStrings : Common<RuntimeStrings>
    {
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }

    public class Common<R> where R : Common<R>, new()
    {
        public struct S
        {
            public string GetString(string name)
            {
                return this.GetString(name, Windows.ApplicationModel.Resources.Core.ResourceContext.GetForCurrentView());
            }
            public string GetString(string name, System.Globalization.CultureInfo culture)
            {
                return this.GetString(name, Windows.ApplicationModel.Resources.Core.ResourceContext.GetForCurrentView());
            }
            public string GetString(string name, Windows.ApplicationModel.Resources.Core.ResourceContext context)
            {
                return this.GetString(name, context, _resMgrApp, _resMgrC1);
            }
            private string GetString(string name, Windows.ApplicationModel.Resources.Core.ResourceContext context, params Windows.ApplicationModel.Resources.Core.ResourceMap[] resMaps)
            {
                if (resMaps != null)
                {
                    foreach (var map in resMaps)
                    {
                        if (map != null)
                        {
                            var candidate = map.GetValue(name, context);
                            if (candidate != null)
                            {
                                try
                                {
                                    return candidate.ValueAsString;
                                }
                                catch
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
                return name;
            }
        }

        private static Windows.ApplicationModel.Resources.Core.ResourceMap _resMgrC1;
        private static Windows.ApplicationModel.Resources.Core.ResourceMap _resMgrApp;
        public static S ResourceManager
        {
            get 
            {
                if (_resMgrC1 == null)
                {
                    string cur = System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(R)).Assembly.FullName.Split(',')[0];
                    cur = System.Text.RegularExpressions.Regex.Replace(cur, @"\.\d", "");
                    Windows.ApplicationModel.Resources.Core.ResourceMap map =
                        Windows.ApplicationModel.Resources.Core.ResourceManager.Current.MainResourceMap;
                    _resMgrC1 = map.GetSubtree(cur + "/RuntimeLocalizationStrings");
                    _resMgrApp = map.GetSubtree(cur); 
                }
                return new S();
            }
        }
    }
}
