/*
 * Tracks which floating forms belong to which dock through two hashtables kept in step: one maps
 * each dock to a stack of its forms, the other maps each form back to its dock. Adding a form
 * first drops its previous registration, so it belongs to at most one dock. Queries return the
 * first child control of each registered form that has one.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    internal class FloatingForms
    {
		private Hashtable _ffsByDocker = new Hashtable();
		private Hashtable _dockersByFfs = new Hashtable();

		public void AddFloatingForm(CalviNixDock docker, FloatingForm ff)
		{
			// Also keeps Hashtable.Add from throwing when the same form is added twice.
			RemoveFloatingForm(ff);
			C1Stack ffs =
				(C1Stack)_ffsByDocker[docker];
			if (ffs == null)
			{
				ffs = new C1Stack();
				_ffsByDocker.Add(docker, ffs);
			}
			ffs.Push(ff);
			_dockersByFfs.Add(ff, docker);
		}

		public void RemoveFloatingForm(FloatingForm ff)
		{
			CalviNixDock dd = (CalviNixDock)_dockersByFfs[ff];
			if (dd != null)
			{
				C1Stack ffs = (C1Stack)_ffsByDocker[dd];
				ffs.Remove(ff);
				_dockersByFfs.Remove(ff);
			}
		}

		public void RemoveDocker(CalviNixDock docker)
		{
			C1Stack ffs = (C1Stack)_ffsByDocker[docker];
			if (ffs != null)
			{
				for (int i = ffs.Count - 1; i >= 0; i--)
				{
					FloatingForm ff = (FloatingForm)ffs[i];
					_dockersByFfs.Remove(ff);
				}
				ffs.Clear();
				_ffsByDocker.Remove(docker);
			}
		}

		public C1Stack GetAllFloatingControls(CalviNixDock docker)
		{
			C1Stack result = new C1Stack();
			C1Stack ffs =
				(C1Stack)_ffsByDocker[docker];
			if (ffs == null)
			{
				return result;
			}

			foreach (FloatingForm ff in ffs)
			{
				if (ff.Controls.Count > 0)
					result.Push(ff.Controls[0]);
			}
			return result;
		}

		public C1Stack GetAllFloatingControls(Form masterForm)
		{
			C1Stack result = new C1Stack();
			foreach (FloatingForm ff in _dockersByFfs.Keys)
			{
				if (ff.MasterForm == masterForm && ff.Controls.Count > 0)
					result.Push(ff.Controls[0]);
			}
			return result;
		}
	}
}
