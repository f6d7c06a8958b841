/*
 * Holds a border effect type and intensity. It reads them from the "S" and "I" entries of a PDF
 * dictionary and raises property change from the setters only when the value differs.
 */
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Text;
using System;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Annotations
{
	internal class BorderEffect: NotifyObject
	{
		const BorderEffectType c_DefType = BorderEffectType.None;
		const float c_DefIntensity = 0f;

		private BorderEffectType _type;
		private float _intensity;

		internal void Read(IPdfDictHolder pdh)
		{
			// A missing "I" entry gives an intensity of 0.
			_intensity = pdh.GetFloat("I", c_DefIntensity);
			_type = BorderEffectType.None;

			// "C" selects Cloudy. "S" and any unrecognised name leave the type at None.
			if (pdh.TryGetName("S", out var s, true))
			{
				switch (s)
				{
					case "S":
						_type = BorderEffectType.None;
						break;
					case "C":
						_type = BorderEffectType.Cloudy;
						break;
				}
			}

		}

		/// <summary>
		/// Copies both values directly, without raising property change.
		/// </summary>
		public void AssignFrom(BorderEffect source)
		{
			_type = source._type;
			_intensity = source._intensity;
		}

		public float Intensity
		{
			get { return _intensity; }
			set
			{
				if (_intensity == value)
					return;
				_intensity = value;
				OnPropertyChanged(nameof(Intensity));
			}
		}

		public BorderEffectType Type
		{
			get { return _type; }
			set
			{
				if (_type == value)
					return;
				_type = value;
				OnPropertyChanged(nameof(Type));
			}
		}
	}
}
