using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Data.Design
{
	/// <summary>
	/// Extends the design-time behavior of the C1DataSource component.
	/// </summary>
	internal class C1WinDataSourceDesigner : ComponentDesigner
	{
		// designer verb to show the About box
		private DesignerVerb		_aboutBoxVerb;	// designer verbs

		// ** ctor
		public C1WinDataSourceDesigner()
		{
		}

		/// <summary>
		/// Gets a collection of DesignerVerb objects that are supported by the designer.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection verbs = base.Verbs;
				// The verb is created once and reused, so the IndexOf check below can find it by
				// reference on later reads.
				if (_aboutBoxVerb == null) 
				{
					_aboutBoxVerb = new DesignerVerb("About C1DataSource...", new EventHandler(AboutBox));
				}
				// Adds the verb only if it is not already in the collection, so repeated reads of
				// Verbs never show it twice.
				if (verbs.IndexOf(_aboutBoxVerb) == -1)
				{
					verbs.Add(_aboutBoxVerb);
				}
				return verbs;
			}
		}

		// shows About box for the C1DataSource
		void AboutBox(object sender, EventArgs e)
		{
			Util.DesignTime.AboutBox(typeof(Win.Data.Entities.C1DataSource));
		}
	}
}
