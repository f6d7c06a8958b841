/*
 * Attribute whose description is resolved lazily: constructors store a lookup key and fallback
 * text, and the first Description read asks C1Localizer for the key, keeping the fallback if it
 * returns null.
 */
using System;
using System.ComponentModel;
namespace C1.Util.Localization
{
	// replacement of DescriptionAttribute intended to localize property descriptions in C1 support components
	///	<exclude/>
	[AttributeUsage(AttributeTargets.All)]
	public class C1DescriptionAttribute : DescriptionAttribute
	{
		string _key;
		string _engDesc;
		public C1DescriptionAttribute(string key) :
			base(key)
		{
			_key = key;
			// With only a key given, the key itself serves as both the English and the fallback
			// text.
			_engDesc = key;
			base.DescriptionValue = key;
		}
		public C1DescriptionAttribute(string key, string description)
			: base(description)
		{
			_key = key;
			_engDesc = description;
			base.DescriptionValue = description;
		}
		public override string Description
		{
			get
			{
				if (_key != null)
				{
					string desc = C1Localizer.GetString(_key);
					if (desc != null)
						base.DescriptionValue = desc;
					// Clearing the key makes the lookup run only once, so Key returns null after
					// the first Description read.
					_key = null;
				}
				return base.Description;
			}
		}
		public string Key
		{
			get
			{
				return _key;
			}
		}
		public string EngDesc
		{
			get
			{
				return _engDesc;
			}
		}
	}
}
