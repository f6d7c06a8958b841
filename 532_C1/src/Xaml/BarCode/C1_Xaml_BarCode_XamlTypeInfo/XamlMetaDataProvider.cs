/*
 * Answers XAML type lookups by type or by full name, handing both kinds to one
 * XamlTypeInfoProvider that is created on the first lookup; it declares no xmlns definitions.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.BarCode.C1_Xaml_BarCode_XamlTypeInfo {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.Windows.UI.Xaml.Build.Tasks", @"4.0.0.0")]
    public sealed class XamlMetaDataProvider : IXamlMetadataProvider
    {
        /// <summary>
        /// Null until the first GetXamlType call of either kind creates it; later calls of both
        /// kinds reuse the same provider.
        /// </summary>
        private XamlTypeInfoProvider _provider;

        public IXamlType GetXamlType(Type type)
        {
            if (_provider == null)
            {
                _provider = new XamlTypeInfoProvider();
            }

            return _provider.GetXamlTypeByType(type);
        }

        public IXamlType GetXamlType(string fullName)
        {
            if (_provider == null)
            {
                _provider = new XamlTypeInfoProvider();
            }

            return _provider.GetXamlTypeByName(fullName);
        }

        /// <summary>
        /// Returns an empty array, so this provider offers no XML namespace mappings.
        /// </summary>
        public XmlnsDefinition[] GetXmlnsDefinitions()
        {
            return new XmlnsDefinition[0];
        }
    }
}
