/*
 * Keeps one watcher per control in a static dictionary, each subscribed to that control's Layout
 * event with a handler whose body is empty.
 */
using System;

internal class LayoutWatcher
{
	internal static void Watch(System.Windows.Forms.Control ctrl)
	{
		// A second call for the same control is skipped, so each control gets one subscription.
		if (_stump_controls.ContainsKey(ctrl) == false)
			_stump_controls.Add(ctrl, new LayoutWatcher(ctrl));
	}
	
	private LayoutWatcher(System.Windows.Forms.Control ctrl)
	{
		if (ctrl == null)
			throw new ArgumentNullException();
		
		ctrl.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnLayout);
	}

	private void OnLayout(object sender, System.Windows.Forms.LayoutEventArgs e) { }


	static System.Collections.Generic.Dictionary<System.Windows.Forms.Control, LayoutWatcher> _stump_controls = new System.Collections.Generic.Dictionary<System.Windows.Forms.Control, LayoutWatcher>();
}
