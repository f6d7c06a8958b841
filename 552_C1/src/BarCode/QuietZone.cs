namespace C1.BarCode
{
	/// <summary>
	/// QuetZoneを指定するクラス
	/// </summary>
	public class QuietZone
	{
		private double _left;
		private double _right;
		private double _top;
		private double _bottom;
		private INotify m_Notify;
		/// <summary>
		/// 左側のQuiteZoneの値を取得または設定する
		/// </summary>
		public double Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// 右側のQuiteZoneの値を取得または設定する
		/// </summary>
		public double Right
		{
			get
			{
				return _right;
			}
			set
			{
				_right = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// 上側のQuiteZoneの値を取得または設定する
		/// </summary>
		public double Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// 下側のQuiteZoneの値を取得または設定する
		/// </summary>
		public double Bottom
		{
			get
			{
				return _bottom;
			}
			set
			{
				_bottom = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// QuiteZoneの値が変更時の通知先設定
		/// </summary>
		/// <param name="notify"></param>
		internal void SetNotify(INotify notify)
		{
			this.m_Notify = notify;
		}
		/// <summary>
		/// QuiteZoneの値を変更時、プロパティにて通知先へ変更を伝える
		/// </summary>
		protected void NotifyChangeValue()
		{
			if (m_Notify != null)
			{
				m_Notify.ChangeValue(this);
			}
		}
		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Values are written in the order bottom;left;right;top, which differs from the
			// constructor's order of left, top, right, bottom.
			return string.Format("{0};{1};{2};{3}", _bottom, _left, Right, _top);
		}
		/// <summary>
		/// パラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		public QuietZone(double left, double top, double right, double bottom)
		{
			// These go through the property setters. Since no notifier is set during construction,
			// nothing is notified.
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
		/// <summary>
		/// パラメータなしのコンストラクタ
		/// </summary>
		public QuietZone()
		{
			Left = 0;
			Right = 0;
			Top = 0;
			Bottom = 0;
		}
	}
}
