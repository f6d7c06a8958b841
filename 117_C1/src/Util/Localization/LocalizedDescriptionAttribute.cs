using System.ComponentModel;
namespace C1.Util.Localization
{
	//------------------------------------------------------------------------------
	/// <summary>
	/// ライブラリ内部用の DescriptionAttribute 継承クラスです。
	/// 
	/// 通常の DescriptionAttribute クラスを継承していますが、カルチャ情報による
	/// ローカライズ機能を備えています。
	/// </summary>
	//------------------------------------------------------------------------------
	[System.AttributeUsage( System.AttributeTargets.All )]
	internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// 内部で使用
		/// </summary>
		private string offsetKey = null;

		//------------------------------------------------------------------------------
		/// <summary>
		/// 引数で指定されたキーに対するリソースをオフセットにもつ Description プロパティを作成
		/// </summary>
		/// <param name="key">Descritpion の出力に使われるリソースキー</param>
		//------------------------------------------------------------------------------
		public LocalizedDescriptionAttribute( string key )
		{
			// With this constructor the key doubles as the fallback text, so a key without a
			// resource shows as the key itself.
			this.offsetKey		= key;
			this.DescriptionValue = key;
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// 引数で指定されたキーに対するリソースをオフセットにもつ Description プロパティを作成
		/// キーが見つかった場合はデフォルトの description の値を上書きします。
		/// </summary>
		/// <param name="key">Descritpion の出力に使われるリソースキー</param>
		/// <param name="description">デフォルトの description</param>
		//------------------------------------------------------------------------------
		public LocalizedDescriptionAttribute( string key, string description )
		{
			// The description argument stays in effect only when no resource string exists for the
			// key.
			this.offsetKey		= key;
			this.DescriptionValue = description;
		}

		/// <summary>
		/// Description プロパティです。
		/// このプロパティの値が取得されたタイミングで内部リソースファイルを検索し、
		/// 内容を最新化します。
		/// </summary>
		public override string Description
		{
			get
			{
				// The lookup runs on the first read only, because the key is cleared below even on
				// a miss. Later reads return the stored text, so culture changes after that read
				// are not seen.
				if( this.offsetKey != null )
				{
					string result = StringLocalizer.GetResourceString( this.offsetKey );
					// A null result leaves the fallback text in place.
					if( result != null )
					{
						this.DescriptionValue = result;
					}

					this.offsetKey = null;
				}

				return base.Description;
			}
		}
	}
}
