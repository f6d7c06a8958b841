/*
 * Immutable pairing of a numeric id with a DockStyle; Fill counts as horizontal along with Top and
 * Bottom.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class PredefinedDock
	{
		private int _id;
		private DockStyle _ds;

		public PredefinedDock (int id, DockStyle ds)
		{
			_id = id;
			_ds = ds;
		}

		public int Id
		{
			get { return _id; }
		}

		public DockStyle Dock
		{
			get { return _ds; }
		}

		public bool Horizontal
		{
			get { return _ds == DockStyle.Top || _ds == DockStyle.Bottom || _ds == DockStyle.Fill; }
		}
	}
}
