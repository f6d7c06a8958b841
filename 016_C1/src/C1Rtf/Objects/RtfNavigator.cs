/*
 * A collection of elements bound to an owner container. RtfContainer.BeforeWrite appends its
 * items, and Current exposes its ActiveItem.
 */
namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Implements for child collection.
	/// </summary>
	internal class RtfNavigator : RtfCollection, RtfContainer2
	{
		internal RtfNavigator() : base()
		{
		}

		internal RtfNavigator(RtfElement owner) : base(owner)
		{
		}

		#region ** Implements IMovableRtfObject interface
		RtfElement RtfContainer2.Current
		{
			get
			{
				return ActiveItem;
			}
		}

		#endregion
	}
}
