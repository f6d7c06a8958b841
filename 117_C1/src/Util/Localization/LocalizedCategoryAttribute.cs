/*
 * A Category attribute whose shown name is looked up through StringLocalizer.GetCategoryString the
 * first time it is asked for, then cached in localizedKey. When the lookup gives null, the raw
 * category name is cached and returned instead.
 */
using System.ComponentModel;
namespace C1.Util.Localization
{
	//------------------------------------------------------------------------------
	/// <summary>
	/// ライブラリ内部用の CategoryAttribute 継承クラスです。
	/// 
	/// 通常の CategoryAttribute クラスを継承していますが、カルチャ情報によるローカ
	/// ライズ機能を備えています。
	/// </summary>
	//------------------------------------------------------------------------------
	[System.AttributeUsage( System.AttributeTargets.All )]
	internal class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		/// <summary>
		/// 内部で使用
		/// </summary>
		private string localizedKey = null;

		//------------------------------------------------------------------------------
		/// <summary>
		/// LocalizedCategoryAttribute の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="name">カテゴリ名。</param>
		public LocalizedCategoryAttribute( string name ) : base(  name )
		{
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// 引き数で指定された文字列をルックアップしてカテゴリを返します。
		/// </summary>
		/// <param name="value">ローカライズするキー文字列。</param>
		/// <returns>ローカライズされた文字列。</returns>
		protected override string GetLocalizedString( string value )
		{
			// A non-null cache means a lookup already ran, so later calls return the same string
			// without asking StringLocalizer again.
			if( this.localizedKey != null )
			{
				return this.localizedKey;
			}
			this.localizedKey = StringLocalizer.GetCategoryString( value );

			// Storing the key itself on a failed lookup makes the cache non-null, so the lookup is
			// not retried on every request.
			if( this.localizedKey == null )
			{
				this.localizedKey = value;
			}
			return this.localizedKey;
		}
	}
}
