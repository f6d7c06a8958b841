/*
 * Supplies the smart tag panel for a C1Accordion at design time by exposing accordion properties
 * and properties of the currently selected pane as bindable members. GetSortedActionItems asks the
 * owning C1AccordionDesigner to fill the item list, then appends the base class items.
 * Accordion-level setters write through property descriptors on the designer's component.
 * Pane-level setters act on SelectedPane inside a designer transaction, refresh the design-time
 * HTML, commit, and then call VSDesignerHelperMethods.UpdateDesigner for "Panes". Pane commands
 * are forwarded to the designer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1Accordion;
using C1.Web.UI.Controls.C1Expander;
using C1.Web.UI.Design.Localization;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Provides a custom list of items for the smart tag panel.
	/// Lets the user to resize the control, change some of its properties via smart tag panel.
	/// </summary>
	internal class C1AccordionDesignerActionList : BaseDesignerActionList
	{
		/// <summary>
		/// Designer this list serves; every property reads or writes its Component, cast to
		/// C1Accordion, so the list only works while that designer is attached to an accordion.
		/// </summary>
		private C1AccordionDesigner _designer;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="C1AccordionDesignerActionList"/> class.
		/// </summary>
		/// <param name="designer">Control designer.</param>
		public C1AccordionDesignerActionList(C1AccordionDesigner designer)
            : base(designer)
		{
			_designer = designer;
		}
        
		/// <summary>
		/// Overrides the GetSortedActionItems method.		
		/// </summary>
		/// <returns>A collection of DesignerActionItem objects.</returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
		    DesignerActionItemCollection col = new DesignerActionItemCollection();
		    		    
            // The designer's items are added first, so they come before the base class items in
            // the panel.
            _designer.FillControlDesignerActionItems(this, col);
            AddBaseSortedActionItems(col);
            
            return col;
        }
        
		public C1ExpandDirection ExpandDirection
		{
			get
			{
				return ((C1Accordion)_designer.Component).ExpandDirection;
			}
			set
			{
				// Writing through the property descriptor rather than assigning directly lets the
				// design host see the change, so it can be recorded for undo and serialization.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(((C1Accordion)_designer.Component))["ExpandDirection"];
				prop.SetValue(((C1Accordion)_designer.Component), value);
			}
		}

		public Unit DefaultHeaderSize
		{
			get
			{
				return ((C1Accordion)_designer.Component).DefaultHeaderSize;
			}
			set
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(((C1Accordion)_designer.Component))["DefaultHeaderSize"];
				prop.SetValue(((C1Accordion)_designer.Component), value);
			}
		}

		public Unit Width
		{
			get
			{
				return ((C1Accordion)_designer.Component).Width;
			}
			set
			{
				// Unlike the getter, the setter does not cast the component; the descriptor is
				// looked up on whatever object the designer holds.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(_designer.Component)["Width"];
				prop.SetValue(_designer.Component, value);
			}
		}

		public Unit Height
		{
			get
			{
				return ((C1Accordion)_designer.Component).Height;
			}
			set
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(_designer.Component)["Height"];
				prop.SetValue(_designer.Component, value);
			}
		}

		public C1AccordionAutoSize AutoSize
		{
			get
			{
				return ((C1Accordion)_designer.Component).AutoSize;
			}
			set
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(_designer.Component)["AutoSize"];
				prop.SetValue(_designer.Component, value);
			}
		}
		
		public string ButtonName
		{
			get
			{
				// Reads the accordion's SelectedPane on every call, so the value follows the pane
				// that is currently selected.
				C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;
				if (pane != null)
					return pane.ButtonName;
				else
					return "No selected pane";
			}
			set
			{
				// Without a designer host the setter does nothing: no value is written and no HTML
				// refresh or designer update happens.
				IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (host != null)
				{
					// The transaction groups the pane change and the HTML refresh into one
					// undoable step, labelled with a localized description.
					using (DesignerTransaction t = host.CreateTransaction(C1Localizer.GetString("C1Accordion.ChangePaneButtonName")))
					{
						C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;
						// If no pane is selected, the value is dropped, but the HTML is still
						// refreshed and the transaction still commits.
						if (pane != null)
						{
							PropertyDescriptor prop = TypeDescriptor.GetProperties(pane)["ButtonName"];
							prop.SetValue(pane, value);
						}

						_designer.UpdateDesignTimeHtml();

						t.Commit();
					}

					// Runs after the transaction is disposed, so the "Panes" update sees the
					// committed state.
					VSDesignerHelperMethods.UpdateDesigner(_designer.Component, "Panes");
				}
			}
		}
		
		[UrlProperty]
		public string ContentUrl
		{
			get
			{
				C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;
				if (pane != null)
					return pane.ContentUrl;
				else
					return "No selected pane";
			}
			set
			{
				IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (host != null)
				{
					using (DesignerTransaction t = host.CreateTransaction(C1Localizer.GetString("C1Accordion.ChangePaneContentUrl")))
					{
						C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;
						if (pane != null)
						{
							PropertyDescriptor prop = TypeDescriptor.GetProperties(pane)["ContentUrl"];
							prop.SetValue(pane, value);
						}

						_designer.UpdateDesignTimeHtml();

						t.Commit();
					}

					VSDesignerHelperMethods.UpdateDesigner(_designer.Component, "Panes");
				}
			}
		}

		public bool DisplayVisible
		{
			get
			{
				C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;

				if (pane != null)
					return pane.DisplayVisible;
				else
					return false;
			}
			set
			{
				IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (host != null)
				{
					using (DesignerTransaction t = host.CreateTransaction(C1Localizer.GetString("C1Accordion.ChangePaneDisplayVisible")))
					{
						C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;

						if (pane != null)
						{
							// The change is reported against the accordion's Panes property, so
							// the host records it as a change to the accordion as well as to the
							// pane.
							IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
							C1Accordion accordion = (C1Accordion)_designer.Component;
							try
							{
								changeService.OnComponentChanging(accordion, TypeDescriptor.GetProperties(accordion)["Panes"]);

								PropertyDescriptor prop = TypeDescriptor.GetProperties(pane)["DisplayVisible"];
								prop.SetValue(pane, value);
							}
							finally
							{
								// In a finally block so OnComponentChanged is raised even if
								// SetValue throws; the old and new values passed are the same
								// Panes reference.
								changeService.OnComponentChanged(accordion, TypeDescriptor.GetProperties(accordion)["Panes"], accordion.Panes, accordion.Panes);
							}
						}

						_designer.UpdateDesignTimeHtml();

						t.Commit();
					}

					VSDesignerHelperMethods.UpdateDesigner(_designer.Component, "Panes");
				}
			}
		}

		public bool Removed
		{
			get
			{
				C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;

				if (pane != null)
					return pane.Removed;
				else
					return false;
			}
			set
			{
				IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (host != null)
				{
					using (DesignerTransaction t = host.CreateTransaction(C1Localizer.GetString("C1Accordion.ChangePaneRemoved")))
					{
						// Here the changing and changed notifications are raised around the pane
						// lookup, so they fire even when no pane is selected.
						IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
						C1Accordion accordion = (C1Accordion)_designer.Component;
						try
						{
							changeService.OnComponentChanging(accordion, TypeDescriptor.GetProperties(accordion)["Panes"]);

							C1AccordionPane pane = ((C1Accordion)_designer.Component).SelectedPane;
							if (pane != null)
							{
								PropertyDescriptor prop = TypeDescriptor.GetProperties(pane)["Removed"];
								prop.SetValue(pane, value);
							}
						}
						finally
						{
							changeService.OnComponentChanged(accordion, TypeDescriptor.GetProperties(accordion)["Panes"], accordion.Panes, accordion.Panes);
						}


						_designer.UpdateDesignTimeHtml();

						t.Commit();
					}

					VSDesignerHelperMethods.UpdateDesigner(_designer.Component, "Panes");
				}
			}
		}

		/// <summary>
		/// Index of the open pane; the setter goes through the descriptor so the host sees the
		/// change.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return ((C1Accordion)_designer.Component).SelectedIndex;
			}
			set
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(_designer.Component)["SelectedIndex"];
				prop.SetValue(_designer.Component, value);
            }
		}

		#region [Action items editors & on smart tag actions]

		/// <summary>
		/// Opens the designer's pane editor; all pane editing logic lives in C1AccordionDesigner.
		/// </summary>
		public void EditPanes()
		{
			_designer.EditPanes();
		}
		
		/// <summary>
		/// Pane add and remove are handled entirely by the designer; these wrappers only forward
		/// the call.
		/// </summary>
		private void OnAddAccordionPane()
		{
			_designer.OnAddAccordionPane();
		}

		private void OnRemoveAccordionPane()
		{
			_designer.OnRemoveAccordionPane();
		}
		#endregion
    }
}
