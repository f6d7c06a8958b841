/*
 * Keeps a labelled, indexed string with its saved copy, so IsUnchanged reports edits and Revert
 * undoes them.
 */
using System;

internal class TrackedValue
{
	#region Fields
	public int		Index;
	public string	Current = string.Empty;
	public string	Saved = string.Empty;
	public string	Label = string.Empty;
	#endregion

	public TrackedValue(int index, string value, string label) 
	{
		this.Index = index;
		// Both start equal, so a new value reports unchanged.
		this.Current = this.Saved = value;
		this.Label = label;
	}

	#region Properties: Internal Type
	public bool			IsUnchanged
	{
		get {
			return (this.Current == this.Saved);
		}
	}
	#endregion
	
	#region Methods: Internal Type
	public void Revert()
	{
		this.Current = this.Saved;
	}
	#endregion
}
