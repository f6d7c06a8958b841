/*
 * Provides design-time support for the calendar view control. Initialize keeps the component and
 * adds an About verb, and InitializeNewComponent sizes a freshly dropped control to its preferred
 * size. SetPropertyValue wraps each property write in a designer transaction with change
 * notifications, and the smart-tag action list uses it for its setters. PreFilterProperties hides
 * appearance properties from the property grid, and ActionLists lazily supplies the single action
 * list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.Design
{
	public class C1CalendarViewDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		private C1CalendarView _calendar;
		private DesignerActionListCollection _actions;

		#region Designer Methods
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Rejects any component that is not a Control with an ArgumentException.
			if (!(component is Control))
			{
				throw new ArgumentException();
			}
			_calendar = (component as C1CalendarView);
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_calendar.GetType().Name), new EventHandler(AboutBox)));
		}

		/// <summary>
		/// Runs only when the component is first created in the designer, not when an existing form
		/// is reloaded.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			if (_calendar != null)
			{
				// AutoSize is switched on only long enough for GetPreferredSize to compute the
				// natural size, then set back to the user's value, so the control starts at its
				// preferred size without being left auto-sized.
				bool autoSize = _calendar.AutoSize;
				_calendar.AutoSize = true;
				_calendar.Size = _calendar.GetPreferredSize(_calendar.Size);
				_calendar.AutoSize = autoSize;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		#region Helpers
		internal void SetPropertyValue(object value, string propertyName, string transactionName)
		{
			SetPropertyValue(_calendar, value, propertyName, transactionName);
		}

		/// <summary>
		/// Looks the property up by name with TypeDescriptor, raises Changing before the write and
		/// Changed after it, then commits the transaction. If SetValue throws, Commit is skipped
		/// and disposing the uncommitted transaction cancels it.
		/// </summary>
		internal void SetPropertyValue(object instance, object value, string propertyName, string transactionName)
		{
			// An empty or null name is refused because it becomes the undo entry's label.
			if (string.IsNullOrEmpty(transactionName))
				throw new ArgumentNullException("transactionName");

			IDesignerHost hostSvc = (IDesignerHost)GetService(typeof(IDesignerHost));
			IComponentChangeService changeSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			using (DesignerTransaction transaction = hostSvc.CreateTransaction(transactionName))
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(instance)[propertyName];
				changeSvc.OnComponentChanging(instance, pd);
				pd.SetValue(instance, value);
				changeSvc.OnComponentChanged(instance, pd, null, null);

				transaction.Commit();
			}
		}

		[Obfuscation(Exclude = true)]
		[global::SmartAssembly.Attributes.DoNotObfuscate]
		private void AboutBox(object sender, EventArgs e)
		{
			_calendar.ShowAboutBox();
		}

		/// <summary>
		/// Inserts the given type name into the localized caption template, formatting with the
		/// current culture.
		/// </summary>
		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Removes these six inherited properties from the designer's property grid after the base
		/// filtering has run.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties(properties);
			properties.Remove("BackColor");
			properties.Remove("ForeColor");
			properties.Remove("Margin");
			properties.Remove("Padding");
			properties.Remove("BackgroundImage");
			properties.Remove("BackgroundImageLayout");			
		}

		/// <summary>
		/// Created once per designer and holds a single C1CalendarViewActionList bound to this
		/// designer.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new C1CalendarViewActionList(this));
				}
				return _actions;
			}
		}
		#endregion

	}
}
