/*
 * Supplies the smart-tag action list for a multi-page control. One entry opens the builder form,
 * and four navigation entries change the current page. Each navigation call asks the owning
 * designer to re-render its design-time HTML, so the surface shows the page that is now current.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using C1.Web.UI.Controls.C1MultiPage;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	internal class C1MultiPageActionList : BaseDesignerActionList
	{
		/// <summary>
		/// The control being designed, taken from the base list's Component when the list is
		/// constructed.
		/// </summary>
		private C1MultiPage _multiPage;
		/// <summary>
		/// Built on the first call to GetSortedActionItems and returned unchanged on every later
		/// call.
		/// </summary>
		DesignerActionItemCollection _actions;

		public C1MultiPageActionList(C1MultiPageDesigner designer)
			: base(designer)
		{
			_multiPage = Component as C1MultiPage;
		}
		public void MoveFirst()
		{
			_multiPage.MoveFirst();
			// Re-rendering after the move is what makes the newly current page visible in the
			// designer.
			Designer.UpdateDesignTimeHtml();
		}
		public void MovePrevious()
		{
			_multiPage.MovePrevious();
			Designer.UpdateDesignTimeHtml();
		}
		public void MoveNext()
		{
			_multiPage.MoveNext();
			Designer.UpdateDesignTimeHtml();
		}
		public void MoveLast()
		{
			_multiPage.MoveLast();
			Designer.UpdateDesignTimeHtml();
		}
		public void OpenBuilder()
		{
			C1MultiPageDesigner designer = Designer as C1MultiPageDesigner;
			designer.OpenBuilder();
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();

				// The second argument names a public method of this class, and the entry invokes
				// it by that name, so renaming OpenBuilder or the Move methods silently breaks the
				// entry; the final true also lists it as a designer verb.
				_actions.Add(
					new DesignerActionMethodItem(
					this,
					"OpenBuilder",
					C1Localizer.GetString("C1MultiPage.SmartTag.MultiPageDesigner"),
					"",
					C1Localizer.GetString("C1MultiPage.SmartTag.MultiPageDesignerDescription"),
					true));

				// The four navigation entries share the Navigation category so they appear grouped
				// together.
				_actions.Add(
					new DesignerActionMethodItem(
					this,
					"MoveFirst",
					C1Localizer.GetString("C1MultiPage.SmartTag.Move2FirstPage"),
					"Navigation"));
				_actions.Add(
					new DesignerActionMethodItem(
					this,
					"MovePrevious",
					C1Localizer.GetString("C1MultiPage.SmartTag.Move2PreviousPage"),
					"Navigation"));
				_actions.Add(
					new DesignerActionMethodItem(
					this,
					"MoveNext",
					C1Localizer.GetString("C1MultiPage.SmartTag.Move2NextPage"),
					"Navigation"));
				_actions.Add(
					new DesignerActionMethodItem(
					this,
					"MoveLast",
					C1Localizer.GetString("C1MultiPage.SmartTag.Move2LastPage"),
					"Navigation"));
				// Base entries are appended after this control's own entries.
				AddBaseSortedActionItems(_actions);
			}
			return _actions;
		}
	}
} 
