/*
 * Describes how the page number changes at some point: it is either incremented by a value or set
 * to a value. Its text form is "Mode,Value", which Parse reads back and the nested TypeConverter
 * uses for string conversion.
 */
using System;
using System.ComponentModel;

namespace C1.FenleVelClient
{
	[TypeConverter(typeof(PageNumberingChange.TypeConverter))]
	internal class PageNumberingChange
	{
		public class TypeConverter : TypeConverterBase
		{
			protected override object FromString(string str)
			{
				return PageNumberingChange.Parse(str, true);
			}
	
			protected override string ToString(object o)
			{
				if (o != null)
					return o.ToString();
				return string.Empty;
			}
		}

		private PageNumberingChangeModeEnum mode;
		private int value;

		public PageNumberingChange(PageNumberingChangeModeEnum mode, int value)
		{
			this.mode = mode;
			this.value = value;
		}

		/// <summary>
		/// Increment adds the value (old 5, value 2 gives 7); Set replaces it (value 1 gives 1
		/// whatever the old number); any other mode keeps the old number.
		/// </summary>
		public int ComputePageNumber(int oldPageNumber)
		{
			switch (mode)
			{
				case PageNumberingChangeModeEnum.Increment: 
					return oldPageNumber + value;

				case PageNumberingChangeModeEnum.Set:
					return value;
			}
			return oldPageNumber;
		}

		public override string ToString()
		{
			return string.Format("{0},{1}", mode, value);
		}

		/// <summary>
		/// Exactly one comma is accepted: "Set,3" gives mode Set and value 3, while "Set" or
		/// "Set,3,4" fail; a failure throws when require is true and returns null otherwise.
		/// </summary>
		public static PageNumberingChange Parse(string str, bool require)
		{
			string[] strings = str.Split(',');
			if (strings.Length != 2)
			{
				if (require)
					throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", str, typeof(PageNumberingChange).Name));
				return null;
			}

			PageNumberingChange pnc;
			try
			{
				PageNumberingChangeModeEnum mode = (PageNumberingChangeModeEnum)Enum.Parse(typeof(PageNumberingChangeModeEnum), strings[0]);
				int value = int.Parse(strings[1]);
				pnc = new PageNumberingChange(mode, value);
			}
			catch
			{
				if (require)
					throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", str, typeof(PageNumberingChange).Name));
				pnc = null;
			}

			return pnc;
		}

		public PageNumberingChangeModeEnum Mode
		{
			get { return this.mode; }
		}

		public int Value
		{
			get { return this.value; }
		}
	}
}
