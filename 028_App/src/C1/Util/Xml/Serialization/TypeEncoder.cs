using System;
using System.Xml;
using System.Windows.Forms;

namespace C1.Util.Xml.Serialization
{
	#region MemberTypeEncoderHelper
	/// <summary>
	/// 型に対し、各場所でそのままシリアライズしたい場合のための MemberTypeHelper クラスです。
	/// 指定した型で返し、以下名前で名前をだし、シリアライズします。
	/// </summary>
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		private object[,] _namedTypes; 

		/// <summary>
		/// 変換テーブルを指定して、クラスを初期化します。
		/// </summary>
		/// <param name="namedTypes">変換テーブルの配列</param>
		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes=namedTypes;
		}
		#region IMemberTypeEncoder メンバ

		/// <summary>
		/// オブジェクトから型の名前を取得します。
		/// </summary>
		/// <remarks>足りない場合には、nullを返します。</remarks>
		/// <param name="o">名前を返したいオブジェクト</param>
		/// <returns>型の名前</returns>
		public string TypeToString(object o)
		{
			// Finds the exact runtime type only, so derived types return null. If o is null,
			// GetType throws.
			for(int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0);i++)
			{
				if((System.Type)_namedTypes[i,0]==o.GetType())
					return (string)_namedTypes[i,1];
			}
			return null;
		}

		/// <summary>
		/// 名前から型を返します。
		/// </summary>
		/// <param name="str">名前</param>
		public System.Type StringToType(string str)
		{
			for(int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0);i++)
			{
				// Names are compared with ordinal, case-sensitive string equality. The first
				// matching row wins when names repeat.
				if((string)_namedTypes[i,1]==str)
					return (System.Type)_namedTypes[i,0];
			}
			return null;
		}

		#endregion
	}
	#endregion

	/// <summary>
	/// 型に対する属性を指定するための AttributeUsageを定義します。
	/// </summary>
	[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field,
		AllowMultiple=false)]
	public sealed class TypeSerializationAttribute : Attribute
	{
		/// <summary>
		/// TypeSerialization の列挙値から、初期化を行います。
		/// </summary>
		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_ts=ts;
		}
		private TypeSerialization _ts;
		/// <summary>
		/// TypeSerialization の内容を返します。
		/// </summary>
		public TypeSerialization TypeSerialization
		{
			get
			{
				return _ts;
			}
		}

		/// <summary>
		/// Return converted TypeSerialization string.
		/// </summary>
		public override string ToString()
		{
			return _ts.ToString();
		}
	}

	/// <summary>
	/// リスト型に対する属性を指定するための AttributeUsageを定義します。
	/// </summary>
	[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field,
		AllowMultiple=false)]
	public sealed class CollectionElementTypeAttribute : Attribute
	{
		/// <summary>
		/// 型から、初期化を行います。
		/// </summary>
		public CollectionElementTypeAttribute(System.Type type)
		{
			_type=type;
		}

		private System.Type _type;
		/// <summary>
		/// Collection Element の型を返します。
		/// </summary>
		public System.Type CollectionElementType
		{
			get
			{
				return _type;
			}
		}
	}
}
