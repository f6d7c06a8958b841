namespace C1.BarCode
{
	/// <summary>
	/// Base width of bar and space.
	/// </summary>
	public class ModuleSize
	{
		// プロパティ変更通知先の指定（※オブジェクトを登録するとき）
		private INotify m_Notify;

		// BarCodeプロパティで使うオブジェクト
		/// <summary>
		/// Wide width element of bar code
		/// </summary>
		private int _barWide = 2;
		/// <summary>
		/// Narrow width element of bar code
		/// </summary>
		private int _barNarrow = 1;

		/// <summary>
		/// Constructor
		/// </summary>
		public ModuleSize( )
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="barNarrow">Base width of narrow bar</param>
		/// <param name="barWide">Base width of wide bar</param>
		public ModuleSize( int barNarrow, int barWide )
		{
			// Values are stored as given; no check that wide exceeds narrow.
			_barWide = barWide;
			_barNarrow = barNarrow;
		}

		/// <summary>
		/// Base width of wide bar
		/// </summary>
		public int BarWide
		{
			get { return _barWide; }
			set	{ _barWide = value; NotifyChangeValue( ); }
		}

		/// <summary>
		/// Base width of narrow bar
		/// </summary>
		public int BarNarrow
		{
			get { return _barNarrow; }
			set	{ _barNarrow = value; NotifyChangeValue( ); }
		}

		/// <summary>
		/// call by BarCodeMeasure and BarCodeDraw
		/// </summary>
		/// <param name="notify"></param>
		internal void SetNotify( INotify notify )
		{
			m_Notify = notify;
		}

		// プロパティ変更通知処理
		protected void NotifyChangeValue( )
		{
			// Setters before SetNotify notify nobody.
			if( m_Notify != null )
				m_Notify.ChangeValue( this );
		}

		/// <summary>
		/// Text representation
		/// </summary>
		/// <returns>Text</returns>
		public override string ToString( )
		{
			return string.Format( "Narrow={0};Wide={1}", _barNarrow, _barWide );
		}
	}
}
