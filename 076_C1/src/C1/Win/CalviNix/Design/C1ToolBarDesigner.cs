/*
 * Designer for a toolbar that can be moved and resized from its bottom and right edges. It listens
 * for component-changing notifications from the change service set up by the base designer, and
 * Dispose removes the same handler.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1ToolBarDesigner : RootBarDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanging 
					+= new ComponentChangingEventHandler(OnComponentChanging);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanging 
					-= new ComponentChangingEventHandler(OnComponentChanging);
			}
			base.Dispose (disposing);
		}
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				return SelectionRules.Visible 
					| SelectionRules.Moveable | SelectionRules.BottomSizeable
					| SelectionRules.RightSizeable;
			}
		}
		private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
		}
	}
}
