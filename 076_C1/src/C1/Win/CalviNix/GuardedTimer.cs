using System.Windows.Forms;

namespace C1.Win.CalviNix 
{
	/// <exclude/>
	internal class GuardedTimer : Timer
	{
		/// <summary>
		/// The setter ignores assignments that would not change the state, and it also ignores
		/// assignments made while a change is already in progress.
		/// </summary>
		public override bool Enabled 
		{
			get  
			{
				return base.Enabled;
			}
			set 
			{
				// Assigning the current value does nothing, so repeated enable or disable requests
				// never reach the base timer.
				if( value == base.Enabled ) return;

				// The flag drops any nested set that arrives while base.Enabled is being assigned,
				// so only the outermost assignment takes effect.
				if(!settingEnabled) 
				{
					settingEnabled = true;
					base.Enabled = value;
					settingEnabled = false;
				}

				// else skip this call since it came from its parent class.
			}
		}
		/// <summary>
		/// This is true only while the base setter is running.
		/// </summary>
		private bool settingEnabled = false;
	}
}
