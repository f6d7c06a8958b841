/*
 * Design-time support for the PriteVel control. It adds verbs and a smart-tag list for editing,
 * generating and removing filters and for showing the About box. Generate and Remove run as
 * designer transactions with component-change notifications around the Filters collection. To open
 * the Filters property editor, the designer acts as its own ITypeDescriptorContext,
 * IServiceProvider and IWindowsFormsEditorService. Edit stores the property descriptor in _pd, the
 * context members report it, and dialogs are shown modally.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Design
{
	/// <summary>
	/// The <see cref="PriteVelDesigner"/> class implements the designer for the <see cref="PriteVel"/> class.
	/// </summary>
	public class PriteVelDesigner : ControlDesigner, ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
	{
		private PriteVel _dataFilter = null;
		private DesignerActionListCollection _actions = null;
		/// <summary>
		/// Set by Edit before the type editor runs, and read by the context's PropertyDescriptor
		/// and change-notification members; null until Edit first finds the property.
		/// </summary>
		private PropertyDescriptor _pd = null;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Only a Control check is made here, so a Control that is not a PriteVel leaves
			// _dataFilter null.
			if (!(component is Control))
			{
				throw new ArgumentException();
			}

			_dataFilter = component as PriteVel;

			Verbs.Add(new DesignerVerb(Strings.DesignStrings.EditFilters, (s, e) => { EditFilters(); }));
			Verbs.Add(new DesignerVerb(Strings.DesignStrings.GenerateFilters, (s, e) => { GenerateFilters(); }));
			Verbs.Add(new DesignerVerb(Strings.DesignStrings.RemoveFilters, (s, e) => { RemoveFilters(); }));
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_dataFilter.GetType().Name), (s, e) => { AboutBox(); }));
		}

		/// <summary>
		/// Retrieves the associated <see cref="DesignerActionListCollection"/> designer action lists.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection
					{
						new DataFilterDesignerActionList(this)
					};
				}
				return _actions;
			}
		}

		#region Internal Methods

		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.DesignStrings.StrAboutVerbCaption, name);
		}

		internal void GenerateFilters()
		{
			// Without a data source there is nothing to generate from, so the user is told and
			// nothing changes.
			if (_dataFilter.DataSource == null)
			{
				MessageBox.Show(Strings.DesignStrings.GenerateFiltersHasNoDataSource,
					Strings.DesignStrings.GenerateFilters, MessageBoxButtons.OK);
				return;
			}
			var r = MessageBox.Show(Strings.DesignStrings.GenerateFiltersQueryText,
				Strings.DesignStrings.GenerateFilters, MessageBoxButtons.YesNo);
			if (r == DialogResult.Yes)
			{
				// With no designer host, a confirmed command does nothing.
				var host = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (host != null)
				{
					var componentChangeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
					using (var transaction = host.CreateTransaction("GenerateFilters"))
					{
						// The current filters are copied before Clear, so OnComponentChanged can
						// report the old value.
						var filters = _dataFilter.Filters.Select(x => x).ToList();
						var propertyDescriptor = TypeDescriptor.GetProperties(_dataFilter)["Filters"];
						// Changing is raised before the collection is touched and Changed after
						// it, both inside the transaction, so the designer records the edit as one
						// step.
						componentChangeService.OnComponentChanging(_dataFilter, propertyDescriptor);
						_dataFilter.Filters.Clear();
						_dataFilter.GenerateFilters(true);
						componentChangeService.OnComponentChanged(_dataFilter, propertyDescriptor, filters, _dataFilter.Filters);
						transaction.Commit();
					}
				}
			}
		}

		internal void EditFilters()
		{
			Edit("Filters", _dataFilter.Filters);
		}

		internal void RemoveFilters()
		{
			// An empty collection returns at once without asking the user.
			if (!_dataFilter.Filters.Any()) return;
			var r = MessageBox.Show(Strings.DesignStrings.RemoveFiltersQueryText,
				Strings.DesignStrings.RemoveFilters, MessageBoxButtons.YesNo);
			if (r == DialogResult.Yes)
			{
				var host = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (host != null)
				{
					var componentChangeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
					using (var transaction = host.CreateTransaction("RemoveFilters"))
					{
						// Same copy-and-notify sequence as GenerateFilters, without regenerating.
						var filters = _dataFilter.Filters.Select(x => x).ToList();
						var propertyDescriptor = TypeDescriptor.GetProperties(_dataFilter)["Filters"];
						componentChangeService.OnComponentChanging(_dataFilter, propertyDescriptor);
						_dataFilter.Filters.Clear();
						componentChangeService.OnComponentChanged(_dataFilter, propertyDescriptor, filters, _dataFilter.Filters);
						transaction.Commit();
					}
				}
			}
		}

		#endregion

		#region Private members

		private void AboutBox()
		{
			_dataFilter.ShowAboutBox();
		}

		private void Edit(string propertyName, object property)
		{
			// Find with ignoreCase false needs an exact name match; if there is none, nothing
			// happens.
			_pd = TypeDescriptor.GetProperties(_dataFilter).Find(propertyName, false);
			if (_pd != null)
			{
				// Closes the smart-tag panel, then passes this designer as both context and
				// service provider, so the editor's service requests come to the GetService below.
				HideUI();
				(_pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as
					System.Drawing.Design.UITypeEditor).EditValue(this, this, property);
	
			}
		}

		private void HideUI()
		{
			var site = _dataFilter.Site;
			if (site != null)
			{
				var designerActionUiService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
				if (designerActionUiService != null)
				{
					designerActionUiService.HideUI(_dataFilter);
				}
			}
		}

		#endregion

		#region Explicit Implementations

		object IServiceProvider.GetService(Type serviceType)
		{
			// A request for IWindowsFormsEditorService gets this designer, so dialog requests
			// reach ShowDialog. Other services come from the component's site, or null when the
			// component is not sited.
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			var site = _dataFilter.Site;
			return site != null ? site.GetService(serviceType) : null;
		}

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				var site = _dataFilter.Site;
				return site == null ? null : site.Container;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get { return _dataFilter; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			var changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool flag = false;
			if (changeService != null)
			{
				try
				{
					// Returns true only when a change service exists and accepts the change; an
					// InvalidOperationException is shown to the user and false is returned.
					changeService.OnComponentChanging(_dataFilter, _pd);
					flag = true;
				}
				catch (InvalidOperationException exc)
				{
					DisplayError(exc);
				}
			}
			return flag;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			var changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (changeService != null)
			{
				changeService.OnComponentChanged(_dataFilter, _pd, null, null);
			}
		}

		/// <summary>
		/// Drop-down requests are ignored; only ShowDialog does anything.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}
		#endregion
	}
}
