namespace C1.BarCode
{
	/// <summary>
	/// バーの幅を示す
	/// </summary>
	public class ModuleSize
	{
		private INotify m_Notify;
		/// <summary>
		/// The defaults are narrow 1 and wide 2. The two-argument constructor takes the narrow
		/// width first.
		/// </summary>
		private int _barWide = 2;
		private int _barNarrow = 1;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public ModuleSize()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="barNarrow">細モジュールの幅を表す</param>
		/// <param name="barWide">太モジュールの幅を表す</param>
		public ModuleSize(int barNarrow, int barWide)
		{
			_barWide = barWide;
			_barNarrow = barNarrow;
		}

		/// <summary>
		/// 太モジュールの幅をプロパティにて取得、設定する
		/// </summary>
		public int BarWide
		{
			get
			{
				return _barWide;
			}
			set
			{
				// Each set notifies m_Notify, even when the new value equals the old one.
				_barWide = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// 細モジュールの幅をプロパティにて取得、設定する
		/// </summary>
		public int BarNarrow
		{
			get
			{
				return _barNarrow;
			}
			set
			{
				_barNarrow = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// ModuleSizeの値が変更時の通知先設定
		/// </summary>
		/// <param name="notify"></param>
		internal void SetNotify(INotify notify)
		{
			// There is one listener, and a later call replaces the earlier one. Until this is
			// called, changes are not reported.
			this.m_Notify = notify;
		}
		/// <summary>
		/// ModuleSizeの値を変更時、プロパティにて通知先へ変更を伝える
		/// </summary>
		protected void NotifyChangeValue()
		{
			if (m_Notify != null)
			{
				m_Notify.ChangeValue(this);
			}
		}
		/// <summary>
		/// 文字列として出力
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("Narrow={0};Wide={1}", _barNarrow, _barWide);
		}
	}
}
