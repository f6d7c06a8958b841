/*
 * Carries a string array as event data; values stays null until SetValues is called.
 */
using System;
using System.Runtime.CompilerServices;

namespace Ui.Util.VisualEffects
{
	internal class StringArrayEventArgs : EventArgs
	{
		public string[] GetValues()
		{
			return this.values;
		}

		public void SetValues(string[] newValues)
		{
			this.values = newValues;
		}

		private string[] values;
	}
}
