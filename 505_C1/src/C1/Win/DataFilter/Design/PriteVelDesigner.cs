/*
 * Gives PriteVel its design-time behaviour: Initialize registers four verbs whose handlers are the
 * same methods the smart-tag list reaches through ActionLists. Generating and removing filters ask
 * for confirmation, then wrap the change of the Filters collection in a designer transaction with
 * changing and changed notifications carrying the old and new contents. Editing opens the Filters
 * property's UITypeEditor with the designer itself passed as both type-descriptor context and
 * service provider; EditValue stores the edited property in _property, which the context members
 * then report and notify about, so they rely on EditValue having run first.
 */
using C1.DataFilter;
using C1.Win.DataFilter.Localization;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using static C1.Win.DataFilter.Localization.Strings;

namespace C1.Win.DataFilter.Design
{
	/// <summary>
	/// Represents the control designer for the <see cref="PriteVel"/>.
	/// </summary>
	public class PriteVelDesigner : ControlDesigner, ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
	{
		private PriteVel _filter;
		private System.ComponentModel.Design.DesignerActionListCollection _actionLists;
		/// <summary>
		/// Set by EditValue and read by the ITypeDescriptorContext members; null until a property
		/// has been edited.
		/// </summary>
		private PropertyDescriptor _property;

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The target component.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			if (!(component is Control))
			{
				throw new ArgumentException();
			}
			_filter = component as PriteVel;
			Verbs.Add(new DesignerVerb(DesignStrings.EditFilters, (s, e) => EditFilters()));
			Verbs.Add(new DesignerVerb(DesignStrings.GenerateFilters, (s, e) => GenerateFilters()));
			Verbs.Add(new DesignerVerb(DesignStrings.RemoveFilters, (s, e) => RemoveFilters()));
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_filter.GetType().Name), (s, e) => ShowAboutBox()));
		}

		/// <summary>
		/// Gets the associated designer action list.
		/// </summary>
		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new System.ComponentModel.Design.DesignerActionListCollection();
					// Built on first access and cached, so every request returns the same
					// collection holding one list.
					_actionLists.Add(new DataFilterDesignerActionList(this));
				}
				return _actionLists;
			}

		}

		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
		}

		internal void GenerateFilters()
		{
			if (_filter.DataSource == null)
			{
				MessageBox.Show(DesignStrings.GenerateFiltersHasNoDataSource, DesignStrings.GenerateFilters, MessageBoxButtons.OK);
				return;
			}
			// Only a Yes answer goes on; any other choice leaves the collection untouched.
			if (MessageBox.Show(DesignStrings.GenerateFiltersQueryText, DesignStrings.GenerateFilters, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (dh != null)
				{
					IComponentChangeService s = (IComponentChangeService)dh.GetService(typeof(IComponentChangeService));
					using (DesignerTransaction t = dh.CreateTransaction("GenerateFilters"))
					{
						// A separate list is taken before Clear so the old value reported to
						// OnComponentChanged still holds the previous filters; passing the live
						// collection would report the cleared one as both old and new.
						var copiedFilters = _filter.Filters.Select(x => x).ToList();
						PropertyDescriptor p = TypeDescriptor.GetProperties(_filter)["Filters"];
						// The changing notification has to come before the mutation and the
						// changed one after the regeneration, so both edits fall inside the single
						// transaction committed below.
						s.OnComponentChanging(_filter, p);
						// remove old filters
						_filter.Filters.Clear();
						_filter.GenerateFilters(true);
						s.OnComponentChanged(_filter, p, copiedFilters, _filter.Filters);
						t.Commit();
					}
				}
			}
		}
		internal void EditFilters()
		{
			EditValue("Filters", _filter.Filters);
		}
		internal void RemoveFilters()
		{
			// With an empty collection there is nothing to remove, so no prompt is shown.
			if (!_filter.Filters.Any())
				return;
			if (MessageBox.Show(DesignStrings.RemoveFiltersQueryText, DesignStrings.RemoveFilters, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (dh != null)
				{
					IComponentChangeService s = (IComponentChangeService)dh.GetService(typeof(IComponentChangeService));
					using (DesignerTransaction t = dh.CreateTransaction("RemoveFilters"))
					{
						var copiedFilters = _filter.Filters.Select(x => x).ToList();
						PropertyDescriptor p = TypeDescriptor.GetProperties(_filter)["Filters"];
						s.OnComponentChanging(_filter, p);
						// remove old filters
						_filter.Filters.Clear();
						s.OnComponentChanged(_filter, p, copiedFilters, _filter.Filters);
						t.Commit();
					}
				}
			}
		}
		private void ShowAboutBox()
		{
			_filter.ShowAboutBox();
		}

		#region editor support
		private void EditValue(string name, object value)
		{
			// Case-sensitive lookup; an unknown name leaves _property null and opens nothing.
			_property = TypeDescriptor.GetProperties(_filter).Find(name, false);
			if (_property != null)
			{
				HideDesignerForm();
				(_property.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor)
					.EditValue(this, this, value);
			}
		}

		// Hide the designer form.
		private void HideDesignerForm()
		{
			var site = ((System.ComponentModel.Component)_filter).Site;
			if (site != null)
			{
				DesignerActionUIService uiSvc = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
				if (uiSvc != null)
					uiSvc.HideUI(_filter);
			}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			// The editor receives this object as its provider, so requests for the editor service
			// resolve to this designer, and other services go to the control's site, or null when
			// it has none.
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			var site = ((System.ComponentModel.Component)_filter).Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}
			return null;
		}
		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				var site = ((System.ComponentModel.Component)_filter).Site;
				if (site == null) return null;
				return site.Container;
			}
		}
		object ITypeDescriptorContext.Instance
		{
			get { return _filter; }
		}
		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _property; }
		}
		/// <summary>
		/// Returns true only when a change service was found and raised the changing notification
		/// without an InvalidOperationException, which is instead reported through DisplayError.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool changing = false;
			if (cs != null)
			{
				try
				{
					cs.OnComponentChanging(_filter, _property);
					changing = true;
				}
				catch (InvalidOperationException e)
				{
					DisplayError(e);
				}
			}
			return changing;
		}
		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (cs != null)
			{
				// No old or new values are passed, so listeners only learn that the stored
				// property changed.
				cs.OnComponentChanged(_filter, _property, null, null);
			}
		}
		/// <summary>
		/// Drop-down requests are ignored, so only editors that open a modal dialog through
		/// ShowDialog can edit a value here.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown()
		{ }
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{ }
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}
		#endregion
	}
}
