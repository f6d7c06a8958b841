namespace C1.FenleVelClient
{
using System;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Xml.Serialization;

	/// <summary>
	///		Описывает размер, высота которого зависит от другого элемента / параметра.
	/// </summary>
	internal class LengthRef : LengthBase
	{
		private Ref[] refs;
		private DimensionEnum _dimension;

		/// <summary>
		///		Конструктор.
		/// </summary>
		/// <param name="s">Строка содержавшая размер</param>
		public LengthRef(string s)
		{
			// Throws on bad input; null throws at Trim.
			IsLength(s, true, ref this.refs, ref this._dimension);
		}

		/// <summary>
		///		Конструктор.
		/// </summary>
		/// <param name="refs">Элементы из которых формируется относительная ссылка.</param>
		/// <param name="dimension">Размерность ссылки.</param>
		public LengthRef(Ref[] refs, DimensionEnum dimension)
		{
			this.refs = refs;
			this._dimension = dimension;
		}

		/// <summary>
		///		Конструктор.
		/// </summary>
		/// <param name="reference">Элемент из которых формируется относительная ссылка.</param>
		/// <param name="dimension">Размерность ссылки.</param>
		public LengthRef(Ref reference, DimensionEnum dimension)
		{
			this.refs = new Ref[]{reference};
			this._dimension = dimension;
		}

		/// <summary>
		///		Конструктор.
		/// </summary>
		/// <param name="type">Тип элемента из которого формируется относительная ссылка.</param>
		/// <param name="dimension">Размерность ссылки.</param>
		public LengthRef(ReferenceEnum type, DimensionEnum dimension)
		{
			this.refs = new Ref[]{new Ref(type)};
			this._dimension = dimension;
		}

		/// <summary>
		///		Зменить Dimenstion для this.
		/// </summary>
		/// <param name="d">Новая размерность.</param>
		internal void SetDimension(DimensionEnum d)
		{
			this._dimension = d;
		}

		/// <summary>
		///		Являются ли два объекта равными?
		/// </summary>
		/// <param name="refs">Ссылки для сравнения.</param>
		/// <param name="dimension">Размерность для сравнения.</param>
		/// <returns>Метод не обращает внимание на тип объекта!</returns>
		internal bool IsSame(Ref[] refs, DimensionEnum dimension)
		{
			// The dimension and each chain element must match in order; a Ref is compared field by
			// field through the struct's default Equals.
			if (this._dimension != dimension || this.refs.Length != refs.Length)
				return false;
			for(int i=0; i<this.refs.Length; i++)
				if (!this.refs[i].Equals(refs[i]))
					return false;
			return true;
		}

		/// <summary>
		///		Является ли объект равным this?
		/// </summary>
		/// <param name="obj">Другой объект для сравнения.</param>
		/// <returns>true - 2 объекта равны, false - не равны.</returns>
		public override bool Equals(object obj)
		{
			LengthRef o = obj as LengthRef;
			if (o==null)
				return base.Equals(obj);
			return this.IsSame(o.refs, o._dimension);
		}

		/// <summary>
		///		Хэщ-код.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			foreach(Ref i in this.refs)
				hash ^= i.GetHashCode();
			// XOR ignores order, so chains with the same elements in a different order share a
			// hash; IsSame still tells them apart.
			return hash ^ (int)this._dimension;
		}

		/// <summary>
		///		Строка, полученная из объекта.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Emits "ref.ref.Dimension" using the enum names; Default is written as "Default",
			// which parses back as the default dimension.
			foreach(Ref r in this.refs)
			{
				sb.Append(r.ToString());
				sb.Append('.');
			}
			sb.Append(this.Dimension.ToString());
			return sb.ToString();
		}

		/// <summary>
		///		Элементы из которых формируется относительная ссылка.
		/// </summary>
		public Ref[] Elements {get {return this.refs;}}

		/// <summary>
		///		Размерность ссылки.
		/// </summary>
		public DimensionEnum Dimension{get{return this._dimension;}}

		public struct Ref
		{
			public ReferenceEnum type;
			public string name;
			/// <summary>
			/// Index for page or column references; -1 on a page means no index, and ToString then
			/// drops the number.
			/// </summary>
			public int n;

			public Ref(ReferenceEnum t)
			{
				this.type=t;
				this.name=null;
				this.n=0;
			}

			public Ref(ReferenceEnum t, string nm, int num)
			{
				this.type=t;
				this.name=nm;
				this.n=num;
			}

			public Ref(ReferenceEnum t, int num)
			{
				this.type=t;
				this.name=null;
				this.n=num;
			}

			public Ref(string nm)
			{
				this.type=ReferenceEnum.Name;
				this.name=nm;
				this.n=0;
			}

			public override string ToString()
			{
				if (this.type==ReferenceEnum.Name)
					return this.name;
				if (this.type==ReferenceEnum.Id)
					return this.n.ToString();
				// The index is written only when it is non-negative, so the page index of -1 is
				// written as plain "Page".
				if (this.type==ReferenceEnum.Page || this.type==ReferenceEnum.Column)
					if (n>=0)
						return this.type.ToString()+this.n.ToString();
				return this.type.ToString();
			}
		}

		/// <summary>
		/// Статический массив часто встречаемых значений.
		/// </summary>
		public sealed class StaticValues
		{
			private static LengthRef _parentLeft = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Left);
			private static LengthRef _parentTop = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Top);
			private static LengthRef _parentRight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Right);
			private static LengthRef _parentBottom = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Bottom);
			private static LengthRef _parentWidth = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Width);
			private static LengthRef _parentHeight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Height);
			private static LengthRef _prevRight = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Right);
			private static LengthRef _prevBottom = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Bottom);
			private static LengthRef _prevHeight = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Height);
			private static LengthRef _nextHeight = new LengthRef(ReferenceEnum.Next, DimensionEnum.Height);
			private static LengthRef _parent = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Default);
			private static LengthRef _self = new LengthRef(ReferenceEnum.Self, DimensionEnum.Default);
			private static LengthRef _selfWidth = new LengthRef(ReferenceEnum.Self, DimensionEnum.Width);
			private static LengthRef _selfHeight = new LengthRef(ReferenceEnum.Self, DimensionEnum.Height);
			/// <summary>
			/// -1 marks the current page, unlike "page" parsed from text, which gives n = 0.
			/// </summary>
			private static LengthRef _pageWidth = new LengthRef(new Ref(ReferenceEnum.Page, -1), DimensionEnum.Width);
			private static LengthRef _pageHeight = new LengthRef(new Ref(ReferenceEnum.Page, -1), DimensionEnum.Height);
			
			/// <summary>
			/// Factory lookups scan this list in order.
			/// </summary>
			private static LengthRef[] cache = new LengthRef[]{_parentLeft,_parentTop,_parentRight,_parentBottom,_parentWidth,_prevHeight,_prevRight,_prevBottom,_prevHeight,_nextHeight,_parent,_selfWidth,_selfHeight,_pageWidth,_pageHeight,_self};
			
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef ParentLeft{get{return StaticValues._parentLeft;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef ParentTop{get{return StaticValues._parentTop;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef ParentRight{get{return StaticValues._parentRight;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef ParentBottom{get{return StaticValues._parentBottom;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef ParentWidth{get{return StaticValues._parentWidth;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef ParentHeight{get{return StaticValues._parentHeight;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef PrevRight{get{return StaticValues._prevRight;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef PrevBottom{get{return StaticValues._prevBottom;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef PrevHeight{get{return StaticValues._prevHeight;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef NextHeight{get{return StaticValues._nextHeight;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef Parent{get{return StaticValues._parent;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef Self{get{return StaticValues._self;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef SelfWidth{get{return StaticValues._selfWidth;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef SelfHeight{get{return StaticValues._selfHeight;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef PageWidth{get{return StaticValues._pageWidth;}}
			/// <summary>
			/// Свойство для доступа к объекту.
			/// </summary>
			public static LengthRef PageHeight{get{return StaticValues._pageHeight;}}

			/// <summary>
			/// Свойство для доступа ко всем объектам.
			/// </summary>
			public static LengthRef[] Cache {get{return StaticValues.cache;}}
		}
	}
}
