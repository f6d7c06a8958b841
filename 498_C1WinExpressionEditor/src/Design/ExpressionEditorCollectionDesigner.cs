/*
 * Provides design-time support for ExpressionEditorCollection, using the same pattern as the
 * editor designer. Initialize adds an About verb, and SetProperty sets a named property through
 * TypeDescriptor and then notifies the host through IComponentChangeService.
 * ExpressionEditorCollectionActionList proxies DataSource and DataMember: it reads from the
 * collection, writes through the designer, and lists both with an About method item. Property
 * writes happen only when the collection is sited and its site supplies the change service.
 */
using C1.Win.ExpressionEditor;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.Design
{
    public class ExpressionEditorCollectionDesigner : ComponentDesigner
    {
        /// <summary>
        /// Holds the component as ExpressionEditorCollection; SetProperty and OnChanged test it for
        /// null first.
        /// </summary>
        private ExpressionEditorCollection _expressionEditorCollection;
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Rejects a null component with ArgumentException before anything else uses it.
            if (component == null)
                throw new ArgumentException();
            _expressionEditorCollection = component as ExpressionEditorCollection;

            // The caption is the localized About format with the collection's runtime type name
            // inserted at {0}.
            Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_expressionEditorCollection.GetType().Name), new EventHandler(AboutBox)));
        }
        /// <summary>
        /// Returns true only when the collection is sited and its site returns
        /// IComponentChangeService; otherwise SetProperty writes nothing.
        /// </summary>
        internal bool OnChanging()
        {
            if (_expressionEditorCollection != null && _expressionEditorCollection.Site != null)
            {
                IComponentChangeService s = (IComponentChangeService)_expressionEditorCollection.Site.GetService(typeof(IComponentChangeService));
                if (s != null)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Sends changing and then changed with no member or values, so the host marks the whole
        /// collection as modified. An exception from either call is shown in a message box and is
        /// not rethrown.
        /// </summary>
        internal void OnChanged()
        {
            if (_expressionEditorCollection != null && _expressionEditorCollection.Site != null)
            {
                IComponentChangeService s = (IComponentChangeService)_expressionEditorCollection.Site.GetService(typeof(IComponentChangeService));
                if (s != null)
                {
                    try
                    {
                        s.OnComponentChanging(_expressionEditorCollection, null);
                        s.OnComponentChanged(_expressionEditorCollection, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Microsoft Visual Studio");
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the property by name, sets it and notifies the host. An unknown name, an
        /// unsited collection or a throwing setter leaves no trace, because all exceptions are
        /// caught and discarded.
        /// </summary>
        internal void SetProperty(string propertyName, object value)
        {
            if (_expressionEditorCollection != null && OnChanging())
            {
                try
                {
                    PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_expressionEditorCollection)[propertyName];
                    if (propDesc != null && _expressionEditorCollection != null)
                    {
                        propDesc.SetValue(_expressionEditorCollection, value);
                        OnChanged();
                    }
                }
                catch { } // ignore all errors...
            }
        }

        private void AboutBox(object sender, EventArgs e)
        {
            // Bring up the AboutBox dialog box.
            _expressionEditorCollection.ShowAboutBox();
        }

        /// <summary>
        /// Formats the same way as the editor designer's helper, so About captions match across the
        /// designers.
        /// </summary>
        internal static string GetAboutVerbCaption(string name)
        {
            return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
        }

    }

    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class ExpressionEditorCollectionActionList: DesignerActionList
    {
        private DesignerActionUIService _designerActionUIservice;
        private ExpressionEditorCollectionDesigner _designer;
        private ExpressionEditorCollection _collection;
        private DesignerActionItemCollection _actions;

        /// <summary>
        /// Keeps the designer so writes go through its SetProperty and get change notification.
        /// </summary>
        public ExpressionEditorCollectionActionList(ExpressionEditorCollectionDesigner designer)
            : base(designer.Component)
        {
            _designer = designer;
            _collection = designer.Component as ExpressionEditorCollection;
            _designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }
 
        /// <summary>
        /// Gives the DataMember item a member picker drawn from the current data source.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design",
            typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return _collection.DataMember; }
            set { _designer.SetProperty("DataMember", value); }
        }

        /// <summary>
        /// Borrows the attributes of IListSource so the item offers the data source picker.
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _collection.DataSource; }
            set { _designer.SetProperty("DataSource", value); }
        }
        
        /// <summary>
        /// Reached by name from the method item built in GetSortedActionItems.
        /// </summary>
        private void ShowAboutBox()
        {
            _collection.ShowAboutBox();
        }

        /// <summary>
        /// Built once and cached. The items have an empty category, use the property names as
        /// labels and carry localized descriptions. The About caption reuses the editor designer's
        /// helper with the collection's type name.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                _actions.Add(new DesignerActionPropertyItem("DataSource", "DataSource", string.Empty, DesignStrings.DataSource));
                _actions.Add(new DesignerActionPropertyItem("DataMember", "DataMember", string.Empty, DesignStrings.DataMember));
                _actions.Add(new DesignerActionMethodItem(this,
                    "ShowAboutBox", C1ExpressionEditorDesigner.GetAboutVerbCaption(_collection.GetType().Name)));

            }
            return _actions;
        }
    }
}
