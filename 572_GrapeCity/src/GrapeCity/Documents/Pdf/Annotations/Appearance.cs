/*
 * Keeps the form XObjects that make up one appearance of an annotation, keyed by appearance state
 * name. The empty string key holds a single stream that has no named states. Read fills the map
 * from a PDF value that is either a reference to one stream or a dictionary of state streams. The
 * font and resource queries scan every stored state. The indexer setter tells the owning
 * annotation about a change only when the stored object actually differs.
 */
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace GrapeCity.Documents.Pdf.Annotations
{
	class Appearance
	{
		/// <summary>
		/// Back-reference through which Annotation and the document are reached, both for change
		/// notifications and for font text extraction.
		/// </summary>
		AppearanceStreams _owner;
		/// <summary>
		/// State name to form XObject; string.Empty is the key for the stateless default stream.
		/// </summary>
		Dictionary<string, FormXObject> _states = new Dictionary<string, FormXObject>();

		internal Appearance(AppearanceStreams owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Each key of the state dictionary is parsed as a form XObject; entries that do not parse
		/// to a FormXObject are skipped rather than logged.
		/// </summary>
		void ReadDict(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			foreach (string key in pdh.Value.Keys)
			{
				FormXObject xobj = pdh.GetObject<FormXObject, IXObject, PdfStreamObject>(doc, key, 
					XObjectParser.Instance);
				if(xobj != null)
				{
					_states.Add(key, xobj);
				}
			}
		}

		internal void Read(PdfParser parser, object v)
		{
			if (v is PdfRef r)
			{
				// Objects the parser has already built are reused; if the cached object is not a
				// FormXObject, control falls through to the invalid-value log entry.
				var o = parser.GetParsedObject(r.RefID);
				if(o != null)
				{
					if(o is FormXObject xobj)
					{
						_states[string.Empty] = xobj;
						return;
					}
				}
				else if (r.TryGetReferencedObj(out PdfObject refObj))
				{
					if(refObj is PdfStreamObject strm)
					{
						var xobj = FormXObject.Parser.Instance.Parse<FormXObject>(parser, strm);
						if(xobj != null)
						{
							_states[string.Empty] = xobj;
							return;
						}
					}

					// A referenced dictionary, rather than a stream, holds named states, such as
					// "Off" and "Yes".
					if (refObj is PdfDictObject dict)
					{
						ReadDict(parser.Doc, dict);
						return;
					}

				} 
			}
			else if(v is PdfDict dict)
            {
				ReadDict(parser.Doc, dict);
				return;
            }
			// Reached when v is neither a reference nor a dictionary, or when the reference yields
			// nothing usable.
			GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(v, typeof(Appearance)));
		}
		internal bool IsFontUsed(Font font)
		{
			foreach (var fo in _states.Values)
			{
				if (fo.ResourceDictionary != null && fo.ResourceDictionary.IsFontUsed(font))
					return true;
			}
			return false;
		}
		internal void GetFontText(Font font, Dictionary<uint, CharStatInfo> fontText)
		{
			foreach (var fo in _states.Values)
			{
				if (fo.ResourceDictionary != null && fo.ResourceDictionary.IsFontUsed(font))
				{
					using (Stream stream = fo.GetStream())
					{
						Util.FontTextBuilder.GetFontText(_owner.Owner.Doc, stream, fo.ResourceDictionary, font, fontText);
					}
				}
			}
		}
		internal void GetFonts(HashSet<Font> fonts)
		{
			foreach (var fo in _states.Values)
			{
				if (fo.ResourceDictionary != null)
					fo.ResourceDictionary.GetFonts(fonts);
			}
		}
		internal void GetResourceDictionaries(HashSet<ResourceDictionary> resourceDictionaries)
		{
			foreach (var fo in _states.Values)
			{
				if (fo.ResourceDictionary != null && !resourceDictionaries.Contains(fo.ResourceDictionary))
					resourceDictionaries.Add(fo.ResourceDictionary);
			}
		}

		public void Clear()
		{
			_states.Clear();
		}
		public string[] GetStates()
		{
			return _states.Keys.ToArray();
		}
		/// <summary>
		/// Returns the first key that is not "Off", so states {"Off","Yes"} give "Yes". A stored
		/// default under the empty key also counts as non-Off. Returns null when there are no
		/// states or only "Off".
		/// </summary>
		public string GetOnState()
		{
			foreach (string s in _states.Keys)
			{
				if (s != "Off")
					return s;
			}
			return null;
		}

		public AnnotationBase Annotation => _owner.Owner;

		public FormXObject Default
		{
			get { return this[string.Empty]; }
			set { this[string.Empty] = value; }
		}
		public FormXObject this[string state]
		{
			get
			{
				FormXObject xobj;
				_states.TryGetValue(state, out xobj);
				return xobj;
			}
			set
			{
				FormXObject xOld;
				_states.TryGetValue(state, out xOld);
				// The reference comparison stops a redundant notification when the same object is
				// assigned again.
				if (xOld == value)
					return;
				_states[state] = value;
				Annotation.OnAppearancePropertyChanged();
			}
		}
	}
}
