/*
 * Supplies the smart-tag panel for a C1Gauge control on the web design surface.
 * GetSortedActionItems builds the item list once and caches it. Method items are bound by name to
 * AddNewGauge, Load, Save, LoadView, SaveView and RegisterToWebConfig. Property items are bound to
 * FaceShapes, CoverShapes and Gauges, which return the gauge's own collection objects. The actions
 * work on the gauge captured in the constructor; those that change it call the designer's
 * NotifyDirty so the host persists the edit. RegisterToWebConfig writes an HTTP handler entry for
 * the gauge image page into the web application's configuration and then closes the panel.
 */
using C1.Shared.Design.C1Gauge;
using C1.Web.UI.Controls.C1Gauge;
using System;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Xml;
using System.Windows.Forms;
using C1.Web.UI.Design.Localization;
using System.Configuration;
using System.Web.Configuration;

namespace C1.Web.UI.Design
{
    internal class C1GaugeActionList : BaseDesignerActionList
    {
        /// <summary>
        /// Kept so actions that change the gauge can call NotifyDirty on the owning designer.
        /// </summary>
        internal C1GaugeDesigner _designer;
        /// <summary>
        /// The gauge under design. The cast yields null if Component is not a C1Gauge, and the
        /// gauge actions dereference it without a check.
        /// </summary>
        private C1Gauge _gauge;
        /// <summary>
        /// Built on the first call to GetSortedActionItems and returned unchanged on later calls.
        /// </summary>
        private DesignerActionItemCollection _actions;

        public C1GaugeActionList(C1GaugeDesigner designer)
            : base(designer)
        {
            _designer = designer;
            _gauge = Component as C1Gauge;
        }

        internal override bool DisplayThemeSupport()
        {
            // Overrides the base to report no theme support for this control.
            return false;
        }

        //Add new gauge
        public void AddNewGauge()
        {
            IDesignerHost _host = (IDesignerHost)GetService(typeof(IDesignerHost));
            // The form builds the new gauge with the designer host. A null result leaves both the
            // collection and the dirty state untouched.
            C1GaugeBase _newGauge = NewGaugeForm.CreateGauge(_host);
            if (_newGauge != null)
            {
                _gauge.Gauges.Add(_newGauge);
                _designer.NotifyDirty();
            }
        }

        //Load from template
        public void Load()
        {
            // The picker offers only container templates. A null document means nothing is loaded
            // and the designer is not marked dirty.
            XmlDocument _doc = LoadTemplateForm.Show(GaugeTemplateType.Container, "C1Gauge");

            if (_doc != null)
            {
                try
                {
                    _gauge.Load(_doc);
                }
                catch (Exception ex)
                {
                    // A failed load is shown to the user in a message box rather than propagating
                    // into the designer.
                    MessageBox.Show(ex.Message, "LoadXML", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // This call sits after the try/catch, so the designer is marked dirty even when
                // loading threw.
                _designer.NotifyDirty();
            }
        }

        //Save to XML file
        public void Save()
        {
            using (SaveFileDialog _saveFileDialog = new SaveFileDialog())
            {
                _saveFileDialog.DefaultExt = ".xml";
                _saveFileDialog.FileName = "Gauge Container";
                // The whole filter string is localized, so a translation must keep its
                // pipe-separated description|pattern pairs.
                _saveFileDialog.Filter = C1Localizer.GetString("XML files|*.xml|All files|*.*");
                _saveFileDialog.Title = C1Localizer.GetString("Save C1Gauge To XML File");
                if (_saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Saving only writes a file and does not alter the gauge, so NotifyDirty is
                    // not called.
                    _gauge.Save(_saveFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Makes sure system.web/httpHandlers exists, creating the section group and section when
        /// they are missing. It then maps c1gaugeimage.aspx, for every verb, to the gauge HTTP
        /// handler type.
        /// </summary>
        private void RegisterIISLess7(System.Configuration.Configuration conf)
        {
            ConfigurationSectionGroup _conf = conf.GetSectionGroup("system.web");
            if (_conf == null)
            {
                _conf = new ConfigurationSectionGroup();
                conf.SectionGroups.Add("system.web", _conf);
            }

            HttpHandlersSection _section = (HttpHandlersSection)conf.GetSection("system.web/httpHandlers");
            if (_section == null)
            {
                _section = new HttpHandlersSection();
                _conf.Sections.Add("httpHandlers", _section);
            }

            string _handler = "C1.Web.UI.Controls.C1Gauge.C1GaugeHttpHandler,C1.Web.UI.Controls.2";
            HttpHandlerAction _handlerAction
              = new HttpHandlerAction("c1gaugeimage.aspx", _handler, "*");
            // The entry is added only when the collection holds no matching entry, so running the
            // registration twice does not duplicate it.
            if (_section.Handlers.IndexOf(_handlerAction) < 0)
            {
                _section.Handlers.Add(_handlerAction);
            }
        }

        /// <summary>
        /// Follows the same steps as RegisterIISLess7, but targets system.webServer/handlers and
        /// treats that section as an HttpHandlersSection.
        /// </summary>
        private void RegisterIIS7(System.Configuration.Configuration conf)
        {
            ConfigurationSectionGroup _conf = conf.GetSectionGroup("system.webServer");
            if (_conf == null)
            {
                _conf = new ConfigurationSectionGroup();
                conf.SectionGroups.Add("system.webServer", _conf);
            }

            HttpHandlersSection _section = (HttpHandlersSection)conf.GetSection("system.webServer/handlers");
            if (_section == null)
            {
                _section = new HttpHandlersSection();
                _conf.Sections.Add("handlers", _section);
            }

            string _handler = "C1.Web.UI.Controls.C1Gauge.C1GaugeHttpHandler,C1.Web.UI.Controls.2";
            HttpHandlerAction _handlerAction
              = new HttpHandlerAction("c1gaugeimage.aspx", _handler, "*");
            if (_section.Handlers.IndexOf(_handlerAction) < 0)
            {
                _section.Handlers.Add(_handlerAction);
            }
        }

        public void RegisterToWebConfig()
        {
            // Without the web application service, or without a configuration it can open, the
            // method returns quietly and writes nothing.
            IWebApplication _service = (IWebApplication)GetService(typeof(IWebApplication));
            if (_service == null)
            {
                return;
            }

            System.Configuration.Configuration conf = _service.OpenWebConfiguration(false);
            if (conf == null)
            {
                return;
            }

            // Only the system.web registration is applied before saving.
            RegisterIISLess7(conf);

            // Minimal mode writes only the settings that differ from inherited values.
            conf.Save(ConfigurationSaveMode.Minimal);

            DesignerActionUIService _service2 = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
            if (_service2 != null)
            {
                // Closes the smart-tag panel once the configuration has been saved.
                _service2.HideUI(Component);
            }
        }

        //Face shapes
        public ShapeCollection FaceShapes
        {
            // Returns the gauge's own collection object, so the editor opened from the smart tag
            // works directly on the gauge.
            get{ return _gauge.FaceShapes; }
        }

        //Cover shapes
        public ShapeCollection CoverShapes
        {
            get { return _gauge.CoverShapes; }
        }

        //Gauges
        public GaugeCollection Gauges
        {
            get { return _gauge.Gauges; }
        }

        //Load View
        public void LoadView()
        {
            // The dialog title names the gauge, e.g. ID Gauge1 gives "Load Gauge1 View From XML
            // File".
            string _title = string.Format("Load {0} View From XML File", _gauge.ID);
            using (OpenFileDialog _openFileDialog = new OpenFileDialog())
            {
                _openFileDialog.DefaultExt = ".xml";
                _openFileDialog.Filter = "XML files|*.xml|All files|*.*";
                _openFileDialog.Title = _title;
                if (_openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        _gauge.LoadView(_openFileDialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Load View", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Like Load, this marks the designer dirty even after a failed load.
                    _designer.NotifyDirty();
                }
            }
        }
        //Save View
        public void SaveView()
        {
            using (SaveFileDialog _saveFileDialog = new SaveFileDialog())
            {
                _saveFileDialog.DefaultExt = ".xml";
                // The default name is built from the ID, e.g. Gauge1 gives "Gauge1.View", and the
                // dialog adds the .xml extension.
                _saveFileDialog.FileName = string.Format("{0}.View", _gauge.ID);
                _saveFileDialog.Filter = "XML files|*.xml|All files|*.*";
                _saveFileDialog.Title = string.Format("Save {0} View To XML File", _gauge.ID);
                if (_saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    _gauge.SaveView(_saveFileDialog.FileName);
                }
            }
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                // The category strings group the items on the panel: Edit, Edit1, Xml and Views.
                _actions.Add(new DesignerActionMethodItem(this, "AddNewGauge", "Add New Gauge", "Edit"));
                _actions.Add(new DesignerActionPropertyItem("FaceShapes", "Face Shapes", "Edit1"));
                _actions.Add(new DesignerActionPropertyItem("CoverShapes", "Cover Shapes", "Edit1"));
                _actions.Add(new DesignerActionPropertyItem("Gauges", "Gauges", "Edit1"));
                _actions.Add(new DesignerActionMethodItem(this, "Load", "Load From Template", "Xml"));
                _actions.Add(new DesignerActionMethodItem(this, "Save", "Save To XML File", "Xml"));
                _actions.Add(new DesignerActionMethodItem(this, "LoadView", "Load Appearance", "Views"));
                _actions.Add(new DesignerActionMethodItem(this, "SaveView", "Save Appearance", "Views"));

                // The final true also lists this action as a designer verb. Its text and
                // description come from localized resources.
                var actionRegister = new DesignerActionMethodItem(
                        this,
                        "RegisterToWebConfig",
                        C1Localizer.GetString("C1Gauge.SmartTag.RegisterinWebConfig"),
                        "",
                        C1Localizer.GetString("C1Gauge.SmartTag.RegisterinWebConfigDescription"),
                        true
                    );
                _actions.Add(actionRegister);

                // The base items are appended to the cached collection, so they are added only
                // once per action list.
                AddBaseSortedActionItems(_actions);
            }
            return _actions;
        }
    }
}
