/*
 * Supplies Windows Forms design-time support for gauges: a component designer that adds verbs for
 * editing the decorator, face-shape, cover-shape and pointer collections, loading a template, and
 * saving or loading whole gauges and their appearance as XML. The designer follows the gauge's
 * Owner through the owner-change events and reaches that owner only through reflection, to track
 * its hot element and to switch its status display off and on around each action. Collection edits
 * run through the designer itself, which stands in as type-descriptor context, service provider
 * and editor service. Loads are wrapped in a designer transaction with component-change
 * notifications, and two small subclasses pick the template family.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.C1Gauge.Design
{
	#region Component Designers
	/// <summary>
	/// Displays a design-time editor for Gauge.
	/// </summary>
	public abstract class GaugeBaseDesigner : ComponentDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		#region Fields

		/// <summary>
		/// The gauge being designed; set in Initialize and read by every handler.
		/// </summary>
		C1GaugeBase _gauge;
		/// <summary>
		/// Verb that opens the editor for the owner's hot element; stays null when the gauge is
		/// inherited read-only, which C1Gauge_HotElementChanged checks.
		/// </summary>
		DesignerVerb _launchEditorVerb;
		/// <summary>
		/// Descriptor of the collection property being edited; each Edit method sets it before the
		/// editor runs, so ITypeDescriptorContext.PropertyDescriptor and the change notifications
		/// can report it.
		/// </summary>
		PropertyDescriptor _pd;

		#endregion

		/// <summary>
		/// Initializes this object.
		/// </summary>
		/// <param name="component">Component to initialize with.</param>
		public override void Initialize(IComponent component)
		{
			_gauge = (C1GaugeBase)component;

			// The before/after pair moves the hot-element listener from the old owner to the new
			// one whenever the owner changes.
			_gauge.BeforeOwnerChanged += new EventHandler(this.Gauge_BeforeOwnerChanged);
			_gauge.AfterOwnerChanged += new EventHandler(this.Gauge_AfterOwnerChanged);

			// An owner set before the designer was created raises no event, so the listener is
			// attached directly here.
			if(_gauge.Owner != null)
				Gauge_AfterOwnerChanged(this, EventArgs.Empty);

			base.Initialize(component);

			// Inherited read-only gauges get no verbs, so nothing in the menu can change them.
			if(InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				_launchEditorVerb = new DesignerVerb(Localization.DesignStrings.Action.LaunchItemEditor, new EventHandler(this.LaunchEditor));
				Verbs.Add(_launchEditorVerb);
				// Disabled until the owner reports a non-null hot element.
				_launchEditorVerb.Enabled = false;

				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.EditDecorators, new EventHandler(this.EditDecorators)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.EditFaceShapes, new EventHandler(this.EditFaceShapes)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.EditCoverShapes, new EventHandler(this.EditCoverShapes)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.EditPointers, new EventHandler(this.EditMorePointers)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.LoadFromTemplate, new EventHandler(this.LoadXml)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.SaveToXml, new EventHandler(this.SaveXml)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.LoadAppearance, new EventHandler(this.LoadView)));
				Verbs.Add(new DesignerVerb(Localization.DesignStrings.Action.SaveAppearance, new EventHandler(this.SaveView)));
			}
		}

		/// <summary>
		/// Gets designer type.
		/// </summary>
		/// <returns>Returns designer type.</returns>
		internal abstract C1.Shared.Design.C1Gauge.GaugeTemplateType GetTemplateType();

		#region Event Handlers

		private void Gauge_BeforeOwnerChanged(object sender, EventArgs e)
		{
			object obj = _gauge.Owner;
			if(obj != null)
			{
				// The owner is held as object, so its HotElementChanged event is found by name,
				// and an owner type without it is left alone; the new delegate to the same method
				// matches the one added in Gauge_AfterOwnerChanged.
				EventInfo ev = obj.GetType().GetEvent("HotElementChanged");
				if(ev != null)
					ev.RemoveEventHandler(obj, new EventHandler(this.C1Gauge_HotElementChanged));
			}
		}

		private void Gauge_AfterOwnerChanged(object sender, EventArgs e)
		{
			object obj = _gauge.Owner;
			if(obj != null)
			{
				EventInfo ev = obj.GetType().GetEvent("HotElementChanged");
				if(ev != null)
					ev.AddEventHandler(obj, new EventHandler(this.C1Gauge_HotElementChanged));
			}
		}

		private void C1Gauge_HotElementChanged(object sender, EventArgs e)
		{
			// Enables the launch verb only while the owner's HotElement property, read by
			// reflection, holds a value.
			object obj = _gauge.Owner;
			if(_launchEditorVerb != null && obj != null)
			{
				PropertyInfo pi = obj.GetType().GetProperty("HotElement");
				if(pi != null)
					_launchEditorVerb.Enabled = (pi.GetValue(obj, null) != null);
			}
		}

		private void LaunchEditor(object sender, EventArgs e)
		{
			object obj = _gauge.Owner;
			if(obj != null)
			{
				// GetMethod finds only a public OnLaunchEditor; if the owner has none, nothing
				// happens.
				MethodInfo mi = obj.GetType().GetMethod("OnLaunchEditor");
				if(mi != null)
					mi.Invoke(obj, null);
			}
		}

		internal void EditDecorators(object sender, EventArgs e)
		{
			// Closes any open smart-tag panel and turns the owner's status display off while the
			// editor runs; the finally block turns it back on even if the editor throws.
			HideUI();
			SuppressStatus(true);

			try
			{
				// Kept in _pd so the editor, which gets this designer as its context, sees which
				// property it edits; passing this as provider routes the editor's form through
				// IWindowsFormsEditorService.ShowDialog below.
				_pd = TypeDescriptor.GetProperties(_gauge).Find("Decorators", false);
				if(_pd != null)
					((CollectionEditor)_pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, _gauge.Decorators);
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
				// Same steps as EditDecorators, for the FaceShapes collection.
				_pd = TypeDescriptor.GetProperties(_gauge).Find("FaceShapes", false);
				if(_pd != null)
					((CollectionEditor)_pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, _gauge.FaceShapes);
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
				// Same steps as EditDecorators, for the CoverShapes collection.
				_pd = TypeDescriptor.GetProperties(_gauge).Find("CoverShapes", false);
				if(_pd != null)
					((CollectionEditor)_pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, _gauge.CoverShapes);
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
				// Same steps as EditDecorators, for the MorePointers collection.
				_pd = TypeDescriptor.GetProperties(_gauge).Find("MorePointers", false);
				if(_pd != null)
					((CollectionEditor)_pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, _gauge.MorePointers);
			}
			finally
			{
				SuppressStatus(false);
			}
		}


		internal void LoadView(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);

			try
			{
				// An unsited gauge is named by its short type name in dialog and transaction
				// titles.
				string gaugeName = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;

				using(OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.DefaultExt = ".xml";
					dlg.Filter = Localization.DesignStrings.Misc.XmlFilePattern;
					dlg.Title = string.Format(Localization.DesignStrings.Misc.LoadViewFromXml, gaugeName);

					if(dlg.ShowDialog() == DialogResult.OK)
					{
						// A transaction is made only when a designer host is available; without
						// one the load still runs.
						DesignerTransaction trans = null;
						IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
						if(host != null)
							trans = host.CreateTransaction(String.Format(Localization.DesignStrings.Misc.LoadViewFromXml, gaugeName));

						IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
						// With no change service the notification is skipped; otherwise the load
						// runs only when Changing reports that the change is allowed.
						if(ccs == null || Changing(ccs))
						{
							try
							{
								// Changed and Commit follow only a successful load; an exception
								// cancels the transaction and is shown rather than propagated.
								_gauge.LoadView(dlg.FileName);

								if(ccs != null)
									Changed(ccs);
								if(trans != null)
									trans.Commit();
							}
							catch(Exception ex)
							{
								if(trans != null)
									trans.Cancel();
								DisplayError(ex);
							}
						}
						else
						{
							// The change was refused and Changing already showed why, so the
							// transaction is dropped.
							if(trans != null)
								trans.Cancel();
						}
					}
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void SaveView(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);

			try
			{
				string gaugeName = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;

				using(SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.DefaultExt = ".xml";
					// The proposed file name is the gauge name plus ".View", e.g. a gauge sited as
					// "gauge1" proposes "gauge1.View".
					dlg.FileName = gaugeName + ".View";
					dlg.Filter = Localization.DesignStrings.Misc.XmlFilePattern;
					dlg.Title = string.Format(Localization.DesignStrings.Misc.SaveViewToXml, gaugeName);

					// Saving leaves the design unchanged, so no transaction or change notification
					// is used.
					if(dlg.ShowDialog() == DialogResult.OK)
						_gauge.SaveView(dlg.FileName);
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void LoadXml(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				// A null document skips everything below.
				System.Xml.XmlDocument doc = C1.Shared.Design.C1Gauge.LoadTemplateForm.Show(GetTemplateType(), GaugeTypeName);

				if(doc != null)
				{
					DesignerTransaction trans = null;
					IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
					if(host != null)
					{
						string gaugeName = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;
						trans = host.CreateTransaction(string.Format(Localization.DesignStrings.Misc.LoadFromXml, gaugeName));
					}

					IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
					if(ccs == null || Changing(ccs))
					{
						try
						{
							// Same transaction and change-notification sequence as LoadView,
							// applied to the chosen template document.
							_gauge.Load(doc);

							if(ccs != null)
								Changed(ccs);
							if(trans != null)
								trans.Commit();
						}
						catch(Exception ex)
						{
							if(trans != null)
								trans.Cancel();
							DisplayError(ex);
						}
					}
					else
					{
						if(trans != null)
							trans.Cancel();
					}
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void SaveXml(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);

			try
			{
				string gaugeName = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;

				using(SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.DefaultExt = ".xml";
					dlg.FileName = gaugeName;
					dlg.Filter = Localization.DesignStrings.Misc.XmlFilePattern;
					dlg.Title = string.Format(Localization.DesignStrings.Misc.SaveToXml, gaugeName);

					if(dlg.ShowDialog() == DialogResult.OK)
						_gauge.Save(dlg.FileName);
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		#endregion

		#region Private Helpers

		string GaugeTypeName
		{
			get
			{
				// Keeps the part after the last dot, e.g. "A.B.Gauge" gives "Gauge"; a name with
				// no dot comes back whole because LastIndexOf returns -1.
				string name = _gauge.GetType().ToString();
				return name.Substring(name.LastIndexOf('.') + 1);
			}
		}

		/// <summary>
		/// Despite its name, the returned flag is true when the change is allowed, and false when
		/// the service threw InvalidOperationException, for example because the component is
		/// read-only, or CheckoutException, because the file cannot be checked out.
		/// </summary>
		bool Changing(IComponentChangeService ccs)
		{
			bool canceled = false;
			try
			{
				// A null member reports that the whole gauge may change, as a load can touch any
				// property.
				ccs.OnComponentChanging(_gauge, null);
				canceled = true;
			}
			catch(InvalidOperationException ex)
			{
				// show error
				DisplayError(ex);
			}
			catch(CheckoutException ex)
			{
				DisplayError(ex);
			}
			return canceled;
		}

		void Changed(IComponentChangeService ccs)
		{
			// Matches the OnComponentChanging call in Changing: no member and no old or new
			// values.
			ccs.OnComponentChanged(_gauge, null, null, null);
		}

		void HideUI()
		{
			DesignerActionUIService ui = (DesignerActionUIService)GetService(typeof(DesignerActionUIService));
			if(ui != null)
				ui.HideUI(Component);
		}

		void SuppressStatus(bool suppress)
		{
			// An owner type without a public SuppressStatus property is left unchanged.
			object obj = _gauge.Owner;
			if(obj != null)
			{
				PropertyInfo pi = obj.GetType().GetProperty("SuppressStatus");
				if(pi != null)
					pi.SetValue(obj, suppress, null);
			}
		}

		void DisplayError(Exception ex)
		{
			// Errors are shown through the designer's UI service; with no such service they are
			// dropped.
			IUIService uis = (IUIService)GetService(typeof(IUIService));
			if(uis != null)
				uis.ShowError(ex);
		}

		#endregion

		#region ITypeDescriptorContext Members

		object IServiceProvider.GetService(Type serviceType)
		{
			// The collection editor asks its provider for IWindowsFormsEditorService to show its
			// form, and this designer answers; other services come from the gauge's site, and an
			// unsited gauge yields null. GetService calls made inside this class reach
			// ComponentDesigner's method instead.
			if(serviceType == typeof(IWindowsFormsEditorService))
				return this;
			ISite site = _gauge.Site;
			return site != null ? site.GetService(serviceType) : null;
		}

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				ISite site = _gauge.Site;
				return site != null ? site.Container : null;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return _gauge;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _pd;
			}
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			// Returns true when the change may proceed; false when there is no change service or
			// it throws InvalidOperationException, which is shown. Unlike Changing, it passes _pd
			// and does not catch CheckoutException.
			bool canceled = false;

			if(ccs != null)
			{
				try
				{
					ccs.OnComponentChanging(_gauge, _pd);
					canceled = true;
				}
				catch(InvalidOperationException ex)
				{
					DisplayError(ex);
				}
			}

			return canceled;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			// Reports _pd as the changed member, without old or new values.
			if(ccs != null)
				ccs.OnComponentChanged(_gauge, _pd, null, null);
		}

		#endregion

		#region IWindowsFormsEditorService Members

		/// <summary>
		/// Drop-down editors get no host here: both drop-down members do nothing.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// Forms from the collection editor are shown modally with no owner window.
			return dialog.ShowDialog();
		}

		#endregion
	}

	/// <summary>
	/// Provides a Radial Gauge designer for the C1RadialGauge control.
	/// </summary>
	public class RadialGaugeDesigner : GaugeBaseDesigner
	{
		/// <summary>
		/// Chooses the radial template family that LoadXml passes to LoadTemplateForm.Show.
		/// </summary>
		internal override C1.Shared.Design.C1Gauge.GaugeTemplateType GetTemplateType()
		{
			return C1.Shared.Design.C1Gauge.GaugeTemplateType.RadialGauge;
		}
	}

	/// <summary>
	/// Provides a Linear Gauge designer for the C1LinearGauge control.
	/// </summary>
	public class LinearGaugeDesigner : GaugeBaseDesigner
	{
		/// <summary>
		/// Chooses the linear template family that LoadXml passes to LoadTemplateForm.Show.
		/// </summary>
		internal override C1.Shared.Design.C1Gauge.GaugeTemplateType GetTemplateType()
		{
			return C1.Shared.Design.C1Gauge.GaugeTemplateType.LinearGauge;
		}
	}
	#endregion
}
