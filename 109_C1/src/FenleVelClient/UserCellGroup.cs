using System;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient {
	/// <summary>
	/// Грппа ячеек, состоящая из заданного набора прямоугольных областей
	/// </summary>
	[C1ClassSerialization(true)]
	internal class UserCellGroup : IStyleOwner, IDocumentLocation {
		internal UserCellGroup() {
		}

		/// <summary>
		/// Объединенные ячейки формируют одну ячейку с координатами заданными в ChildObjects
		/// </summary>
		public UserCellGroup(Rectangle ranges) {
			// Ranges use X for the column, Y for the row, and Width and Height as spans. A Point
			// becomes a 1×1 range.
			this._ranges = new Rectangle[] {ranges};
		}

		/// <summary>
		/// Объединенные координаты формируют одну ячейку с координатами заданными в ChildObjects
		/// </summary>
		public UserCellGroup(Point position) {
			this._ranges = new Rectangle[] {new Rectangle(position.X, position.Y, 1, 1)};
		}
		
		/// <summary>
		/// Объединенные координаты формируют одну ячейку с координатами заданными в ChildObjects
		/// </summary>
		public UserCellGroup(params Rectangle[] ranges) {
			// The array is cloned, so later changes to the caller's array do not affect the group.
			this._ranges = (Rectangle[])ranges.Clone();
		}
		
		/// <summary>
		/// Объединенные координаты формируют одну ячейку с координатами заданными в ChildObjects
		/// </summary>
		public UserCellGroup(params Point[] positions) {
			this._ranges = new Rectangle[positions.Length];
			for (int i = 0; i < positions.Length; i++) this._ranges[i] = new Rectangle(positions[i].X, positions[i].Y, 1, 1);
		}
		
		/// <summary>
		/// Объединенные координаты формируют одну ячейку с координатами заданными в ChildObjects
		/// </summary>
		public UserCellGroup(params object[] positions) {
			this._ranges = new Rectangle[positions.Length];
			for (int i = 0; i < positions.Length; i++) {
				// Entries that are neither a Rectangle nor a Point are left as an empty Rectangle,
				// which contains no cell.
				if (positions[i] is Rectangle) {
					this._ranges[i] = (Rectangle)positions[i];
				}
				else if (positions[i] is Point) {
					Point point = (Point)positions[i];
					this._ranges[i] = new Rectangle(point.X, point.Y, 1, 1);
				}
			}
		}

		protected bool ShouldSerializeStyle() {
			return _style != null && (!_style.IsDefault() || _style.ChildCount > 0);
		}

		protected bool ShouldSerializeSellaRex() {
			return _sellaRex != null && (!_sellaRex.IsDefault() || _sellaRex.ChildCount > 0);
		}

		internal void InitDependencies(C1PrintDocument.CollectDependenciesEventArgs e) {
			if (_style != null) e.Add(_style);
			if (_sellaRex != null) e.Add(_sellaRex);
		}

		internal UserCellGroupCollection OwnerInt { get { return _owner; } set { _owner = value; } }

		internal Rectangle[] RangesInt { get { return _ranges; } set { _ranges = value; } }
		#region Assign

		/// <summary>
		/// Копирует свойства из другого объекта
		/// </summary>
		/// <param name="ucg">коллекция-источник</param>
		public void Assign(UserCellGroup ucg) {
			if (ucg._style != null)     Style.Assign(              ucg.Style);     else _style = null;
			if (ucg._sellaRex != null) SellaRex.Assign(          ucg.SellaRex); else _sellaRex = null;
		}
		#endregion

		/// <summary>
		/// Возвращает признак того, что цсвойка с координатами (x,y) содержится в данной группе
		/// </summary>
		/// <param name="x">Координата</param>
		/// <param name="y">Координата</param>
		/// <returns>Seg содержит координаты (x, y)</returns>
		public bool Include(int x, int y) {
			for (int i = 0; i < _ranges.Length; i++) {
				// Contains is passed (y, x), so x is tested against the rectangle's Y axis, which
				// holds the row.
				if (_ranges[i].Contains(y, x)) return true;
			}
			return false;
		}

		/// <summary>
		/// Коллекция, содержащая данный объект
		/// </summary>
		public UserCellGroupCollection Owner { get { return _owner; } }
		
		/// <summary>
		/// A group that is not in a collection has no table. The IStyleOwner members that cast
		/// Table then have nothing to delegate to.
		/// </summary>
		public RenderTable Table { get { if (_owner != null) return _owner.Owner; else return null; } }

		#region Style
		/// <summary>
		/// Параметры стилей группы
		/// </summary>
		public Style Style { get { 
			if (_style == null) _style = Style.Create(this);
			return _style; 
		} }
		#endregion

		#region
		/// <summary>
		/// Стили группирования для отображения ячеек
		/// </summary>
		public Style SellaRex { get { 
			if (_sellaRex == null) _sellaRex = Style.Create(this);
			return _sellaRex; 
		} } 
		#endregion

		/// <summary>
		/// Объекты, входящие в группу. Для каждого объекта указанные координаты заполняются конкретной ячейкой
		/// </summary>
		public Rectangle[] Ranges { get { return _ranges; } }
		
		#region IStyleOwner
		object	IStyleOwner.GetProp(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		object	IStyleOwner.GetAmbientPropValue(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		object	IStyleOwner.GetNonAmbientPropValue(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		bool IStyleOwner.HasStyle { get { return _style != null; } }
		Style IStyleOwner.Style { get { return Style; } }
		IStyleOwner IStyleOwner.AmbientParent { get { return Table; } }
		Dictionary IStyleOwner.Dictionary { get { return ((IStyleOwner)Table).Dictionary; } }
		#endregion

		#region Private members
		/// <summary>
		/// Collection containing this group
		/// </summary>
		[C1ParentReference]
		private UserCellGroupCollection	_owner;

		/// <summary>
		/// Content
		/// </summary>
		[XmlElement("Ranges")]
		private Rectangle[]				_ranges;

		/// <summary>
		/// Styles for rendering
		/// </summary>
		[C1ReferenceDest]
		[XmlElement("Style")]
		private Style					_style;

		/// <summary>
		/// Couldn't be replace by Style.SellaRex.
		/// </summary>
		[C1ReferenceDest]
		[XmlElement("SellaRex")]
		private Style					_sellaRex;
		#endregion
	}
}
