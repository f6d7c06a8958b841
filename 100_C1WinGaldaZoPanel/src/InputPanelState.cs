/*
 * Holds one input panel's state: its text with prefix and suffix, a level, and enabled, active and
 * locked flags. Reset blanks it and reloads the level and lock flag from a PanelInfo.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
	internal class InputPanelState
	{
		// Methods

		internal InputPanelState() 
		{
		}

		internal string GetText() 
		{
			return this.text;
		}

		internal void SetText(string value) 
		{
			this.text = value;
		}

		internal string GetPrefix() 
		{
			return this.prefix;
		}

		internal void SetPrefix(string value) 
		{
			this.prefix = value;
		}

		internal string GetSuffix() 
		{
			return this.suffix;
		}

		internal void SetSuffix(string value) 
		{
			this.suffix = value;
		}

		internal int GetLevel() 
		{
			return this.level;
		}

		internal void SetLevel(int value) 
		{
			this.level = value;
		}

		internal bool GetIsEnabled() 
		{
			return this.isEnabled;
		}

		internal void SetIsEnabled(bool value) 
		{
			this.isEnabled = value;
		}

		internal bool GetIsActive() 
		{
			return this.isActive;
		}

		internal void SetIsActive(bool value) 
		{
			this.isActive = value;
		}

		internal bool GetIsLocked() 
		{
			return this.isLocked;
		}

		internal void SetIsLocked(bool value) 
		{
			this.isLocked = value;
		}

		/// <summary>
		/// Clears all three strings to empty and deactivates the panel; the enabled flag is cleared
		/// only when keepEnabled is false.
		/// </summary>
		internal void Reset(PanelInfo info, bool keepEnabled) 
		{
			this.text = string.Empty;
			this.prefix = string.Empty;
			this.suffix = string.Empty;
			if (!keepEnabled) 
			{
				this.isEnabled = false;
			}
			this.isActive = false;
			// Reads from info, so a null info throws here.
			this.level = info.GetLevel();
			this.isLocked = info.GetIsLocked();
		}

		// Fields

		private int level;
		private bool isEnabled;
		private bool isActive;
		private bool isLocked;
		/// <summary>
		/// Starting empty means the getters return empty before any setter runs, though a setter
		/// can still store null.
		/// </summary>
		private string text = string.Empty;
		private string prefix = string.Empty;
		private string suffix = string.Empty;
	}
}
