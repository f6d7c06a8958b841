/*
 * Registers design-time metadata: the context menu provider as a feature of DocumentViewer, and
 * TalleRenCategoryEditor as the editor for BeldaTorViewer.
 */
using C1.WPF.TalleRen.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using System.ComponentModel;
using System.Windows.Controls;


namespace C1.WPF.TalleRen.VisualStudio.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        #region IProvideAttributeTable Members

        public AttributeTable AttributeTable
        {
            get
            {
                // A new table is built on each read of the property.
                var builder = new AttributeTableBuilder();
                builder.AddCustomAttributes(typeof(DocumentViewer), new FeatureAttribute(typeof(C1CustomContextMenuProvider)));

                builder.AddCustomAttributes(typeof(BeldaTorViewer), new EditorAttribute(typeof(TalleRenCategoryEditor), typeof(TalleRenCategoryEditor)));
                return builder.CreateTable();
            }
        }

        #endregion
    }
}
