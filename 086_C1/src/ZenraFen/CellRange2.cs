using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// объединение одиночных ссылок
	/// </summary>
	internal class CellRange2
	{
		/// <summary>
		/// одиночные ссылки
		/// </summary>
		private CellAddress[] _refs;

		/// <param name="address">ссылка вида A1:B3</param>
		public CellRange2(string address)
		{
			var rawRef = parse(address);
			var len = rawRef.Length;

			_refs = new CellAddress[len];
			for (var ix = 0; ix < len; ix++)
				_refs[ix] = new CellAddress(rawRef[ix]);
		}

		public CellRange2(CellAddress[] arefs)
		{
			_refs = arefs;
		}

		/// <summary>
		/// количество одиночных ссылок
		/// </summary>
		public int Count
		{
			get { return _refs.Length; }
		}

		public CellAddress[] Cells
		{
			get { return _refs; }
			set { _refs = value; }
		}

		/// <summary>
		/// входит ли ячейка в объединенную ссылку
		/// </summary>
		/// <param name="row">Номер строки</param>
		/// <param name="col">Номер колонки</param>
		public bool Contains(int row, int col)
		{
			int r;
			return this.TryGetIndex(row, col, out r);
		}

		/// <summary>
		/// входит ли ячейка в объединенную ссылку
		/// </summary>
		public bool TryGetIndex(int row, int col, out int pos)
		{
			pos = int.MaxValue;

			// A single reference matches only its exact cell.
			if (_refs.Length == 1)
			{
				var r = _refs[0];
				if (row == r.Row && col == r.Column)
				{
					pos = 0;
					return true;
				}

				return false;
			}

			// An empty array matches nothing. Only the first two entries are used as top-left and
			// bottom-right corners, and the range test assumes they are ordered that way.
			if (_refs.Length <= 1) return false;

			var r1 = _refs[0];
			var r2 = _refs[1];

			if (row < r1.Row || row > r2.Row || col < r1.Column || col > r2.Column)
				return false;

			// The result is the sum of row and column offsets from the top-left corner, so
			// different cells can share a position: (1,0) and (0,1) both give 1.
			pos = (row - r1.Row) + (col - r1.Column);

			return true;
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			for (var ix = 0; ix < Count; ix++)
			{
				if (ix > 0)
					sb.Append(':');
				sb.Append(_refs[ix].ToString());
			}

			return sb.ToString();
		}
		#region implementation

		private static string[] parse(string address)
		{
			var cAddr = address;
			var rawAddr = cAddr.Split(':');
			return rawAddr;
		}

		#endregion
	}
}
