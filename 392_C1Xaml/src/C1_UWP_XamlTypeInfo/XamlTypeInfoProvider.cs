namespace C1.Xaml.C1_UWP_XamlTypeInfo
{
    using System;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Shapes;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Media.Media3D;
    
    

    /// <summary>
    /// XamlTypeInfoProvider provides metadata for XAML compiler.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class XamlTypeInfoProvider
    {
        private System.Collections.Generic.Dictionary<string, IXamlType> _xamlTypeCacheByName = new System.Collections.Generic.Dictionary<string, IXamlType>();
    
        private System.Collections.Generic.Dictionary<System.Type, IXamlType> _xamlTypeCacheByType = new System.Collections.Generic.Dictionary<System.Type, IXamlType>();
    
        private System.Collections.Generic.Dictionary<string, IXamlMember> _xamlMembers = new System.Collections.Generic.Dictionary<string, IXamlMember>();
    }

}
