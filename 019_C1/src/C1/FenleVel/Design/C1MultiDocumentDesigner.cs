using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.FenleVel;
using C1.Win.Localization.Design;
using C1.Util.Design;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Design
{
	/// <summary>
	/// Provides design-time support for <see cref="C1MultiDocument"/>.
	/// </summary>
	public class C1MultiDocumentDesigner : ComponentDesigner
	{
		private DesignerActionListCollection _actionLists;

		/// <summary>
		/// Gets the design-time action lists supported by the component associated with the designer.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built on first access and then cached, so the smart-tag lists are created once
				// per designer.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					// The cast yields null if the component is not a C1MultiDocument.
					_actionLists.Add(new DocumentViewersActionList(Component as C1MultiDocument));
					_actionLists.Add(new LocalizeActionList(Component, this));
					// The About entry's title is formatted from a localized string with the
					// component name (Localization's Strings named in full: the design assembly's C1.Strings would take the name).
					_actionLists.Add(new C1AboutActionList(Component, Component, string.Format(C1.FenleVel.Localization.Strings.About.AboutFmt, "C1MultiDocument"), null));
				}
				return this._actionLists;
			}
		}

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The <see cref="IComponent"/> to associate with the designer.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
		}
	}
}
