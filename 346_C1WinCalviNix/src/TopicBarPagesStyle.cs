using System;
using System.ComponentModel;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	#region TopicBarPagesStyle
	
	/// <summary>
	/// Represents a style of <see cref="C1TopicBar"/>.
	/// </summary>
	[TypeConverter( typeof ( ExpandableObjectConverter ) )]
	public class TopicBarPagesStyle
	{
		private TopicPageStyle _normalPage;
		private TopicPageStyle _specialPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicBarPagesStyle"/> class.
		/// </summary>
		/// <param name="normalPage">The style of page.</param>
		/// <param name="specialPage">The style of special page.</param>
		public TopicBarPagesStyle( TopicPageStyle normalPage, TopicPageStyle specialPage )
		{
			_normalPage = normalPage;
			_specialPage = specialPage;
		}

		/// <summary>
		/// Gets the style of page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			C1Description(typeof(CommandStrings), "TopicBarPagesStyle.NormalPage", "Gets the style of page.")]
		public TopicPageStyle NormalPage
		{
			get
			{
				return _normalPage;
			}
		}

		/// <summary>
		/// True when any of the five page-style values differs from its default; the designer then
		/// writes the NormalPage content.
		/// </summary>
		internal bool ShouldSerializeNormalPage()
		{
			return NormalPage.ShouldSerializeMouseOverCaption() ||
				NormalPage.ShouldSerializeNormalCaption() ||
				NormalPage.ShouldSerializePressedCaption() ||
				NormalPage.ShouldSerializeBackgroundColor() ||
				NormalPage.ShouldSerializeBorderColor();
		}

		/// <summary>
		/// Called by the designer through its naming pattern to put all five page-style values back
		/// to their defaults.
		/// </summary>
		private void ResetNormalPage()
		{
			_normalPage.ResetPressedCaption();
			_normalPage.ResetNormalCaption();
			_normalPage.ResetMouseOverCaption();
			_normalPage.ResetBackgroundColor();
			_normalPage.ResetBorderColor();
		}

		/// <summary>
		/// Gets the style of special page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			C1Description(typeof(CommandStrings), "TopicBarPagesStyle.SpecialPage", "Gets the style of special page.")]
		public TopicPageStyle SpecialPage
		{
			get
			{
				return _specialPage;
			}
		}

		/// <summary>
		/// Same five-value test as for NormalPage, applied to SpecialPage.
		/// </summary>
		internal bool ShouldSerializeSpecialPage()
		{
			return SpecialPage.ShouldSerializeMouseOverCaption() ||
				SpecialPage.ShouldSerializeNormalCaption() ||
				SpecialPage.ShouldSerializePressedCaption() ||
				SpecialPage.ShouldSerializeBackgroundColor() ||
				SpecialPage.ShouldSerializeBorderColor();
		}

		/// <summary>
		/// Resets the same five values as ResetNormalPage, in a different order.
		/// </summary>
		private void ResetSpecialPage()
		{
			_specialPage.ResetMouseOverCaption();
			_specialPage.ResetNormalCaption();
			_specialPage.ResetPressedCaption();
			_specialPage.ResetBackgroundColor();
			_specialPage.ResetBorderColor();
		}

		/// <summary>
		/// Determines whether the style is equal to a specified style. 
		/// </summary>
		/// <param name="obj">The style to compare with the current style.</param>
		public override bool Equals( object obj )
		{
			if ( obj is TopicBarPagesStyle )
			{
				TopicBarPagesStyle style = (TopicBarPagesStyle)obj;
				// Two styles are equal when both their normal and special page styles are equal.
				return NormalPage.Equals( style.NormalPage ) &&
					SpecialPage.Equals( style.SpecialPage );
			}

			return false;
		}

		/// <summary>
		/// Returns a hash code for this style.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashing does not follow Equals: equal styles may give different hash codes.
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns a string that represents the current style.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Both page styles are bound to the same bar.
		/// </summary>
		internal void SetBar( C1TopicBar bar )
		{
			_normalPage.SetBar( bar );
			_specialPage.SetBar( bar );
		}

		/// <summary>
		/// Only sub-styles with non-default values are copied, so defaults in the source never
		/// overwrite values already set here.
		/// </summary>
		internal void UpdateStyle( TopicBarPagesStyle style )
		{
			if ( style.ShouldSerializeNormalPage() )
			{
				NormalPage.UpdateStyle( style.NormalPage );
			}

			if ( style.ShouldSerializeSpecialPage() )
			{
				SpecialPage.UpdateStyle( style.SpecialPage );
			}
		}
	}

	#endregion
}
