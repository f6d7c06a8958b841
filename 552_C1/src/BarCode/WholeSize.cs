namespace C1.BarCode
{
	/// <summary>
	/// バーコードにて出力される領域サイズを格納するClass
	/// </summary>
	public class WholeSize
	{
		/// <summary>
		/// Width and height are plain fields with no change notification, unlike ModuleSize and
		/// QuietZone.
		/// </summary>
		private float _wholeWidth;
		private float _wholeHeight;

		/// <summary>
		/// 領域サイズの値初期化を行うコンストラクタ
		/// </summary>
		public WholeSize()
		{
		}

		/// <summary>
		/// 領域サイズの値を初期化を行うコンストラクタ
		/// </summary>
		/// <param name="wholeWidth"></param>
		/// <param name="wholeHeight"></param>
		public WholeSize(float wholeWidth, float wholeHeight)
		{
			_wholeWidth = wholeWidth;
			_wholeHeight = wholeHeight;
		}

		/// <summary>
		/// 領域サイズの横幅のサイズを設定・取得する
		/// </summary>
		public float WholeWidth
		{
			get
			{
				return _wholeWidth;
			}
			set
			{
				_wholeWidth = value;
			}
		}

		/// <summary>
		/// 領域サイズの縦幅のサイズを設定・取得する
		/// </summary>
		public float WholeHeight
		{
			get
			{
				return _wholeHeight;
			}
			set
			{
				_wholeHeight = value;
			}
		}
	}
}
