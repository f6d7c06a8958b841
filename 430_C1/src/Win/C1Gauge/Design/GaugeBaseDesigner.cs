/*
 * Component designer for gauges that adds designer verbs to open collection editors for
 * decorators, face shapes, cover shapes and pointers, and to load or save the gauge and its
 * appearance as XML. It also passes itself to CollectionEditor.EditValue as the
 * ITypeDescriptorContext, service provider and IWindowsFormsEditorService, so editor changes are
 * reported through the component change service against the property descriptor in _pd. The owner
 * control is reached only by reflection. That covers subscribing to its HotElementChanged event to
 * enable the launch-editor verb, setting SuppressStatus around every dialog, and invoking
 * OnLaunchEditor. Loads run inside a designer transaction with changing and changed notifications.
 * Subclasses supply the template kind shown in the load dialog.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge.Design
{
	#region GaugeBaseDesigner

	internal abstract class GaugeBaseDesigner : ComponentDesigner, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		/// <summary>
		/// The designed gauge, set once in Initialize and used by every verb.
		/// </summary>
		C1GaugeBase _gauge;
		/// <summary>
		/// Stays null when the component is inherited read-only, and C1Gauge_HotElementChanged
		/// checks for that.
		/// </summary>
		DesignerVerb _launchEditorVerb;
		/// <summary>
		/// Descriptor of the collection property last opened; it stays set after the editor closes
		/// and is what the ITypeDescriptorContext members report.
		/// </summary>
		PropertyDescriptor _pd;

		#region IDesigner Implementation

		public override void Initialize(IComponent component)
		{
			_gauge = (C1GaugeBase)component;
			_gauge.BeforeOwnerChanged += new EventHandler(Gauge_BeforeOwnerChanged);
			_gauge.AfterOwnerChanged += new EventHandler(Gauge_AfterOwnerChanged);

			// Handlers are attached before base initialization; a gauge that already has an owner
			// raises no AfterOwnerChanged for it, so the subscription is made by hand.
			if (_gauge.Owner != null)
				Gauge_AfterOwnerChanged(this, EventArgs.Empty);

			base.Initialize(component);

			// No verbs at all for inherited read-only gauges; the launch verb starts disabled
			// until the owner reports a hot element.
			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				_launchEditorVerb = new DesignerVerb(DesignStrings.Action.LaunchItemEditor,
					new System.EventHandler(LaunchEditor));
				Verbs.Add(_launchEditorVerb);
				_launchEditorVerb.Enabled = false;

				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditDecorators,
					new EventHandler(EditDecorators)));

				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditFaceShapes,
					new EventHandler(EditFaceShapes)));

				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditCoverShapes,
					new System.EventHandler(EditCoverShapes)));

				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditPointers, 
					new System.EventHandler(this.EditMorePointers)));

				Verbs.Add(new DesignerVerb(DesignStrings.Action.LoadFromTemplate,
					new EventHandler(this.LoadXml)));

                Verbs.Add(new DesignerVerb(DesignStrings.Action.SaveToXml,
                    new EventHandler(this.SaveXml)));

                Verbs.Add(new DesignerVerb(DesignStrings.Action.LoadAppearance,
                    new EventHandler(this.LoadView)));

                Verbs.Add(new DesignerVerb(DesignStrings.Action.SaveAppearance,
                    new EventHandler(this.SaveView)));
            }
        }

		/// <summary>
		/// Paired with Gauge_AfterOwnerChanged so the designer listens to the current owner only; a
		/// new delegate removes the old one because delegates compare by target and method.
		/// </summary>
		void Gauge_BeforeOwnerChanged(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				EventInfo eventInfo = owner.GetType().GetEvent("HotElementChanged");
				if (eventInfo != null)
					eventInfo.RemoveEventHandler(owner, new EventHandler(C1Gauge_HotElementChanged));
			}
		}

		void Gauge_AfterOwnerChanged(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				EventInfo eventInfo = owner.GetType().GetEvent("HotElementChanged");
				if (eventInfo != null)
					eventInfo.AddEventHandler(owner, new EventHandler(C1Gauge_HotElementChanged));
			}
		}

		/// <summary>
		/// Enables the launch verb exactly when the owner's HotElement property is non-null.
		/// </summary>
		void C1Gauge_HotElementChanged(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (_launchEditorVerb != null && owner != null)
			{
				PropertyInfo propInfo = owner.GetType().GetProperty("HotElement");
				if (propInfo != null)
					_launchEditorVerb.Enabled = propInfo.GetValue(owner, null) != null;
			}
		}

		void LaunchEditor(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				// Looked up by name, so only a public method on the owner is found; invoked with
				// no arguments.
				MethodInfo methodInfo = owner.GetType().GetMethod("OnLaunchEditor");
				if (methodInfo != null)
					methodInfo.Invoke(owner, null);
			}
        }

        #endregion

        #region Open Editors

        internal void EditDecorators(object sender, EventArgs e)
        {
            // Closes the smart-tag panel and freezes hover status before a modal editor opens; the
            // finally block restores status even if the editor throws.
            HideUI();
            SuppressStatus(true);
            try
            {
                // Remembering the descriptor lets editor change notifications name the Decorators
                // property rather than the whole gauge.
                _pd = TypeDescriptor.GetProperties(_gauge).Find("Decorators", false);
                if (_pd != null)
                    (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).
                        EditValue(this, this, _gauge.Decorators);
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        internal void EditFaceShapes(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                // Same sequence for the FaceShapes collection.
                _pd = TypeDescriptor.GetProperties(_gauge).Find("FaceShapes", false);
                if (_pd != null)
                    (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).
                        EditValue(this, this, _gauge.FaceShapes);
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        internal void EditCoverShapes(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                // Same sequence for the CoverShapes collection.
                _pd = TypeDescriptor.GetProperties(_gauge).Find("CoverShapes", false);
                if (_pd != null)
                    (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).
                        EditValue(this, this, _gauge.CoverShapes);
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        internal void EditMorePointers(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                // Same sequence for the MorePointers collection.
                _pd = TypeDescriptor.GetProperties(_gauge).Find("MorePointers", false);
                if (_pd != null)
                    (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).
                        EditValue(this, this, _gauge.MorePointers);
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        #endregion

        #region LoadView and SaveView

        internal void LoadView(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                // Unsited gauges are named by their short type name in dialog titles and
                // transaction names.
                string name = (_gauge.Site != null) ? _gauge.Site.Name : GaugeTypeName;

                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.DefaultExt = ".xml";
                    dlg.Filter = DesignStrings.Misc.XmlFilePattern;
                    dlg.Title = string.Format(DesignStrings.Misc.LoadViewFromXml, name);

                    // Prompt the user to select a file
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        DesignerTransaction tran = null;
                        IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                        if (host != null)
                            tran = host.CreateTransaction(string.Format(DesignStrings.Misc.LoadViewFromXml, name));

                        IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                        // A refused change cancels the transaction and skips loading; with no
                        // change service the load still runs, just without notifications.
                        if (ccs != null && !Changing(ccs))
                        {
                            if (tran != null)
                                tran.Cancel();
                        }
                        else
                        {
                            try
                            {
                                // Changing is raised before the load and Changed after it, and
                                // only then is the transaction committed; any load error cancels
                                // it and is shown to the user.
                                _gauge.LoadView(dlg.FileName);

                                if (ccs != null)
                                    Changed(ccs);
                                if (tran != null)
                                    tran.Commit();
                            }
                            catch (Exception ex)
                            {
                                if (tran != null)
                                    tran.Cancel();
                                DisplayError(ex);
                            }
                        }
                    }
                }
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        /// <summary>
        /// Only writes a file, so no transaction or change notification is raised; the suggested
        /// file name is the gauge name followed by ".View".
        /// </summary>
        internal void SaveView(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                string name = (_gauge.Site != null) ? _gauge.Site.Name : GaugeTypeName;

                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.DefaultExt = ".xml";
                    dlg.FileName = name + ".View";
                    dlg.Filter = DesignStrings.Misc.XmlFilePattern;
                    dlg.Title = string.Format(DesignStrings.Misc.SaveViewToXml, name);

                    // Prompt the user to select a file
                    if (dlg.ShowDialog() == DialogResult.OK)
                        _gauge.SaveView(dlg.FileName);
                }
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        #endregion

        #region Load and Save

        internal void LoadXml(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                // Returns null when the user cancels, in which case nothing else happens.
                XmlDocument doc = C1.Shared.Design.C1Gauge.LoadTemplateForm.ShowLoadDialog(GetTemplateType(), GaugeTypeName);
                if (doc != null)
                {
                    DesignerTransaction tran = null;
                    IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                    if (host != null)
                    {
                        string name = (_gauge.Site != null) ? _gauge.Site.Name : GaugeTypeName;
                        tran = host.CreateTransaction(string.Format(DesignStrings.Misc.LoadFromXml, name));
                    }

                    IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                    if (ccs != null && !Changing(ccs))
                    {
                        if (tran != null)
                            tran.Cancel();
                    }
                    else
                    {
                        try
                        {
                            _gauge.Load(doc);

                            if (ccs != null)
                                Changed(ccs);
                            if (tran != null)
                                tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            if (tran != null)
                                tran.Cancel();
                            DisplayError(ex);
                        }
                    }
                }
            }
            finally
            {
                SuppressStatus(false);
            }
        }

        /// <summary>
        /// Writes the gauge to a chosen file without touching design state, so no transaction is
        /// opened.
        /// </summary>
        internal void SaveXml(object sender, EventArgs e)
        {
            HideUI();
            SuppressStatus(true);
            try
            {
                string name = (_gauge.Site != null) ? _gauge.Site.Name : GaugeTypeName;
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.DefaultExt = ".xml";
                    dlg.FileName = name;
                    dlg.Filter = DesignStrings.Misc.XmlFilePattern;
                    dlg.Title = string.Format(DesignStrings.Misc.SaveToXml, name);

                    // Prompt the user to select a file
                    if (dlg.ShowDialog() == DialogResult.OK)
                        _gauge.Save(dlg.FileName);
                }
            }
            finally
            {
                SuppressStatus(false);
            }
        }
        #endregion

        #region Misc

        /// <summary>
        /// Part after the last dot of the full type name, so "C1.Win.C1Gauge.C1GaugeBase" gives
        /// "C1GaugeBase"; a name without dots is returned whole because LastIndexOf gives -1 and
        /// the substring starts at 0.
        /// </summary>
        private string GaugeTypeName
        {
            get
            {
                string name = _gauge.GetType().ToString();
                return name.Substring(name.LastIndexOf('.') + 1);
            }
        }

		/// <summary>
		/// Returns false only when the change service throws InvalidOperationException or
		/// CheckoutException, which is how it refuses a change. That error is shown to the user,
		/// and other exceptions propagate.
		/// </summary>
		bool Changing(IComponentChangeService ccs)
		{
			bool res = false;
			try
			{
				// A null member reports that the whole gauge is about to change.
				ccs.OnComponentChanging(_gauge, null);
				res = true;
			}
			catch (System.InvalidOperationException ex)
			{
				DisplayError(ex);
			}
			catch (CheckoutException ex)
			{
				DisplayError(ex);
			}
			return res;
		}
		
		void Changed(IComponentChangeService ccs)
		{
			// Null member and values report that the gauge as a whole changed.
			ccs.OnComponentChanged(_gauge, null, null, null);
		}

        void HideUI()
        {
            DesignerActionUIService dauis = (DesignerActionUIService)GetService(typeof(DesignerActionUIService));
            if (dauis != null)
                dauis.HideUI(Component);
        }

        /// <summary>
        /// Sets the owner's SuppressStatus by reflection; GaugeGlyph.GetHitTest returns early while
        /// it is true.
        /// </summary>
        void SuppressStatus(bool suppress)
        {
            object owner = _gauge.Owner;
            if (owner != null)
            {
                PropertyInfo propInfo = owner.GetType().GetProperty("SuppressStatus");
                if (propInfo != null)
                    propInfo.SetValue(owner, suppress, null);
            }
        }

        /// <summary>
        /// Without an IUIService the error is dropped without notice.
        /// </summary>
        void DisplayError(Exception ex)
        {
            IUIService suis = (IUIService)GetService(typeof(IUIService));
            if (suis != null)
                suis.ShowError(ex);
        }

		#endregion

		#region IServiceProvider implementation

		/// <summary>
		/// Explicit implementation used only by editors given this designer as provider; calls to
		/// GetService inside the class reach the base designer instead. Editors get this designer
		/// as their IWindowsFormsEditorService, and unsited gauges yield null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;    // IWindowsFormsEditorService implementation
			else if (_gauge.Site != null)
				return _gauge.Site.GetService(serviceType);

			return null;
		}

		#endregion

		#region ITypeDescriptorContext implementation

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				return (_gauge.Site != null) ? _gauge.Site.Container : null;
			}
		}
		object ITypeDescriptorContext.Instance
		{
			get { return _gauge; }
		}
		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		/// <summary>
		/// Reports false when no change service exists; only InvalidOperationException is caught
		/// here, so a CheckoutException propagates to the editor.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool res = false;
			if (ccs != null)
			{
				try
				{
					ccs.OnComponentChanging(_gauge, _pd);
					res = true;
				}
				catch (System.InvalidOperationException ex)
				{
					DisplayError(ex);
				}
			}
			return res;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (ccs != null)
			{
				ccs.OnComponentChanged(_gauge, _pd, null, null);
			}
		}

		#endregion

		#region IWindowsFormsEditorService implementation

		/// <summary>
		/// Drop-down requests do nothing; editors can only show modal dialogs through ShowDialog
		/// below.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}
		void IWindowsFormsEditorService.CloseDropDown()
		{
		}
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		#endregion

		#region GetTemplateType

		/// <summary>
		/// Value passed with the gauge type name to LoadTemplateForm.ShowLoadDialog to choose which
		/// templates are offered.
		/// </summary>
		internal abstract C1.Shared.Design.C1Gauge.GridMenuCommand GetTemplateType();

		#endregion
	}

	#endregion

	#region RadialGaugeDesigner

	/// <summary>
	/// Supplies GridMenuCommand.Alphabetical as its template kind.
	/// </summary>
	internal class RadialGaugeDesigner : GaugeBaseDesigner
	{
		internal override C1.Shared.Design.C1Gauge.GridMenuCommand GetTemplateType()
		{
			return C1.Shared.Design.C1Gauge.GridMenuCommand.Alphabetical;
		}
	}

	#endregion

	#region LinearGaugeDesigner

	/// <summary>
	/// Supplies GridMenuCommand.Help as its template kind.
	/// </summary>
	internal class LinearGaugeDesigner : GaugeBaseDesigner
	{
		internal override C1.Shared.Design.C1Gauge.GridMenuCommand GetTemplateType()
		{
			return C1.Shared.Design.C1Gauge.GridMenuCommand.Help;
		}
	}
	#endregion
}
