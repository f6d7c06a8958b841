// Written from its callers (501_C1WinMisaVia/src/Design: BaseDesigner implements it, the floatie forms, glyphs and
// action lists use it): what the scheduler's designer offers its floating toolbar, floatie forms and glyphs: the
// designer's services, the selected element and where it stands, the main floatie, and the change notifications
// that go through the designer's change service. It stood in no part.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;

namespace C1.Win.MisaVia.Design
{
	/// <summary>The designer side of a floatie: its services, selection and change notifications.</summary>
	internal interface IFloatieService : IFloatieOwner, IServiceProvider
	{
		/// <summary>Tells the change service that a member of the component changed.</summary>
		void OnComponentChanged(object component, MemberDescriptor member);

		/// <summary>Tells the change service that the component is about to change; false if it refuses.</summary>
		bool OnComponentChanging(object component);

		ISelectionService SelectionService { get; }
		DesignerActionUIService DesignerActionUIService { get; }
		IComponentChangeService ComponentChangeService { get; }

		/// <summary>The designer that offers the service.</summary>
		ComponentDesigner Designer { get; }

		/// <summary>The service provider of the designer.</summary>
		IServiceProvider Provider { get; }

		/// <summary>True while the designer's control is the primary selection.</summary>
		bool FramesMatch { get; }

		/// <summary>The bounds of the selected element, in the control's coordinates.</summary>
		Rectangle SelectedBounds { get; }

		/// <summary>The designer's floating toolbar, or null.</summary>
		MainFloatie MainFloatie { get; }

		/// <summary>True while a floatie form of the designer is shown.</summary>
		bool FloatieFormShown { get; }

		/// <summary>The element the floatie is about, or null.</summary>
		object SelectedElement { get; }

		/// <summary>The site name of the selected element, or an empty string.</summary>
		string SelectedElementName { get; }

		/// <summary>The control's location in the adorner window.</summary>
		Point LocationToAdorner { get; }

		/// <summary>The adorner of the status glyphs.</summary>
		Adorner StatusAdorner { get; }

		/// <summary>Whether the smart designer is enabled.</summary>
		bool EnableUI { get; }
	}
}
