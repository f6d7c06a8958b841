using Android.Animation;
using Android.Views;
using C1.Android.Core;
using C1.CollectionView;
using Java.Lang;

namespace C1.Android.Grid
{
	/// <summary>
	/// This class allows you to customize the animation used when updating the <see cref="FlexGrid"/>.
	/// </summary>
	public class GridUpdateAnimation : C1Animation
	{
	}
}
