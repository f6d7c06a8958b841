// The runtime strings of the expression engine (C1.ExpressionEditor.Localization.RuntimeStrings, whose Errors,
// Categories and Description groups 559_C1 holds) for the .NET Framework: 559's own RuntimeStrings.cs reads them
// through the WinRT resource map, which a Windows Forms assembly has not. Here they come from the
// RuntimeLocalizationStrings resources of this assembly; a key these lack yields the key itself, as there.
using System.Globalization;
using System.Resources;

namespace C1.ExpressionEditor.Localization
{
    public partial class RuntimeStrings : Common<RuntimeStrings>
    {
        private static CultureInfo resourceCulture;

        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
    }

    public class Common<R> where R : Common<R>, new()
    {
        public struct S
        {
            public string GetString(string name, CultureInfo culture)
            {
                return _resources.GetString(name.Replace('/', '.'), culture) ?? name;
            }
        }

        private static readonly ResourceManager _resources =
            new ResourceManager("C1.ExpressionEditor.Localization.RuntimeLocalizationStrings", typeof(R).Assembly);

        public static S ResourceManager
        {
            get { return new S(); }
        }
    }
}
