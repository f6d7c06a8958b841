/*
 * Designer for C1SuperLabel. It adds Edit and About verbs, removes resize handles while AutoSize
 * is on, and adds baseline snap lines taken from the text elements of the label's content. For
 * editing, it passes itself to the label's text editor as context, service provider and editor
 * service. The editor's dialog is therefore shown through this designer, and changes to Text are
 * reported to the component change service.
 */
using System;
using System.Collections;
using System.ComponentModel; 
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Framework;
using C1.Win.C1SuperTooltip;
using C1.Win.C1SuperTooltip.Localization;
using C1.Win.C1SuperTooltip.Design;

namespace C1.Win.C1SuperTooltip.Design
{
	class C1SuperLabelDesigner : ControlDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private C1SuperLabel _label;
		/// <summary>
		/// The Text property descriptor is found once in Initialize. It serves as the context's
		/// PropertyDescriptor and as the target of edited values; when it is null, EditLabel does
		/// nothing.
		/// </summary>
		private PropertyDescriptor _pd;

		public C1SuperLabelDesigner()
		{
			AutoResizeHandles = true;
		}

		public override void Initialize(IComponent component)
		{
			_label = (C1SuperLabel)component;
			_pd = TypeDescriptor.GetProperties(_label).Find("Text", false);

			base.Initialize(component);

			Verbs.Add(new DesignerVerb(DesignStrings.EditLabel, new EventHandler(EditLabel)));
			Verbs.Add(new DesignerVerb(
				DesignStrings.AboutLabel, 
				new EventHandler(ShowAboutBox)));
		}

		void ShowAboutBox(object sender, EventArgs e)
		{
			((C1SuperLabel)this.Component).ShowAboutBox();
		}

		private void EditLabel(object sender, System.EventArgs e)
		{
			if (_pd != null)
			{
				// Hides the label's smart-tag panel before the modal editor opens.
				DesignerActionUIService service = (DesignerActionUIService)GetService(typeof(DesignerActionUIService));
				if (service != null)
				{
					service.HideUI(_label);
				}

				// The designer is passed as both context and provider, so the editor reaches the
				// label through Instance and the dialog service through GetService. The result is
				// written back through _pd only when it differs from the current text.
				string value = (string)((C1SuperLabelEditor)_pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, _label.Text);

				if (value != _label.Text)
				{
					_pd.SetValue(_label, value);
				}
			}
		}

		/// <summary>
		/// Removes the sizing rules when the label is sized automatically.
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules selectionRules = base.SelectionRules;

				object component = this.Component;
				// If the AutoSize property is not found, the base selection rules are returned
				// unchanged.
				PropertyDescriptor descriptor1 = TypeDescriptor.GetProperties(component) ["AutoSize"];
				if ((descriptor1 != null)
				    && ((bool)descriptor1.GetValue(component)))
				{
					selectionRules &= ~(SelectionRules.LeftSizeable
					                    | SelectionRules.RightSizeable
					                    | SelectionRules.TopSizeable
					                    | SelectionRules.BottomSizeable);
				}

				return selectionRules;
			}
		}

		public override System.Collections.IList SnapLines
		{
			get
			{
				IList snapLines = base.SnapLines;

				C1SuperLabel lbl = this.Component as C1SuperLabel;
				if (lbl != null)
				{
					// Each distinct baseline in the label's element tree becomes a medium-priority
					// Baseline snap line, added after the base snap lines.
					ArrayList baseLines = this.GetBaseLines(lbl.GetInnerElement(), null);

					foreach (int currentItem in baseLines)
					{
						SnapLine snapLine = new SnapLine(SnapLineType.Baseline, currentItem, SnapLinePriority.Medium);
						snapLines.Add(snapLine);
					}
				}

				return snapLines;
			}
		}

		/// <summary>
		/// Depth-first walk in which a TextElement adds its baseline unless that value is already
		/// listed. Every child is then visited with the same list, so equal baselines from
		/// different elements appear once.
		/// </summary>
		private ArrayList GetBaseLines(object obj, ArrayList list)
		{
			if (list == null)
			{
				list = new ArrayList();
			}

			Element element = obj as Element;
			TextElement te = element as TextElement;

			if (te != null)
			{
				int baseline = this.GetBaseLine(te);

				if (!list.Contains(baseline))
				{
					list.Add(baseline);
				}
			}

			if (element != null && element.HasChildren)
			{
				foreach (Element child in element.Children)
				{
					list = this.GetBaseLines(child, list);
				}
			}

			return list;
		}

		private int GetBaseLine(TextElement te)
		{
			Element parent = te;
			// The baseline is one pixel below bottom minus descent. For example, Bounds.Bottom 20
			// and LineDescent 4 give 17. Each ancestor's Y is then added, so a single parent at Y
			// 5 yields 22.
			int baseline = parent.Bounds.Bottom - parent.LineDescent + 1;

			// apply a translation corresponding to the position of the item within the hierarchy for the translated coordinates
			while ((parent = parent.Parent) != null)
			{
				baseline += parent.Bounds.Y;
			}

			return baseline;
		}

		#region Service implementation

		/// <summary>
		/// Returns this designer for IWindowsFormsEditorService. Any other service comes from the
		/// label's site, or null when the label has no site.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			// providing IWindowsFormsEditorService lets the editor show its dialog through this designer
			if (serviceType == typeof (IWindowsFormsEditorService))
			{
				return this;
			}

			//try to find a service from the component site
			//or its container
			ISite site = ((IComponent)_label).Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region ITypeDescriptorContext implementation
		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				ISite site = ((IComponent)_label).Site;
				if (site == null)
					return null;

				return site.Container;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return _label;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _pd;
			}
		}

		/// <summary>
		/// If the change service throws InvalidOperationException, the error is shown and false is
		/// returned, which tells the caller the change was refused.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			// Call change service to notify component is changing to support undo/redo
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			try
			{
				changeService.OnComponentChanging(_label, _pd);
			}
			catch (InvalidOperationException ex)
			{
				this.DisplayError(ex);
				return false;
			}

			return true;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			// Call has changed
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			// Old and new values are passed as null.
			changeService.OnComponentChanged(_label, _pd, null, null);
		}
		#endregion

		#region IWindowsFormsEditorService implementation
		/// <summary>
		/// Drop-down requests are ignored; only ShowDialog does anything in this editor service.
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
	}
}
