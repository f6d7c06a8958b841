using System;
using System.Text;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents document information.
	/// 
	/// Example
	///     {\info {\title ...}{\author ...}{\operator ...}{\creatim\yr2005\mo5\dy18\hr7\min45}{\revtim\yr2005\mo5\dy18\hr7\min46}{\doccomm ...}}
	/// </summary>
	internal class RtfDocumentInfo2 : RtfContainer, RtfDocumentInfo
	{
		#region ** public contructor

		public RtfDocumentInfo2()
			: base("info")
		{
			// Children are added through Add, and IsUnique indexes them by name.
			Add(new RtfGroup2("title", "Unknown"));
			Add(new RtfGroup2("author", "C1Rtf"));
			Add(new RtfGroup2("operator", "C1Rtf"));
			Add(new RtfDateTime("creatim", DateTime.Now));
			Add(new RtfDateTime("revtim", DateTime.Now));
        }

		internal RtfDocumentInfo2(RtfReader br)
		{
			this.Read(br);
        }

		#endregion

		#region ** property

		public string Title
		{
			get
			{
				return (string)GetValue("title", null);
			}
			set
			{
				// SetItem replaces any existing entry with the same name, keeping its position in
				// the list.
				SetItem(new RtfGroup2("title", value));
			}
		}

		public string Author
		{
			get
			{
				return (string)GetValue("author", null);
			}
			set
			{
				SetItem(new RtfGroup2("author", value));
			}
		}

		public string Operator
		{
			get
			{
				return (string)GetValue("operator", null);
			}
			set
			{
				SetItem(new RtfGroup2("operator", value));
			}
		}

		public DateTime CreationTime
		{
			get
			{
				return (DateTime)GetValue("creatim", DateTime.Now);
			}
			set
			{
				SetItem(new RtfDateTime("creatim", value));
			}
		}

		public DateTime RevisionTime
		{
			get
			{
				return (DateTime)GetValue("revtim", DateTime.Now);
			}
			set
			{
				SetItem(new RtfDateTime("revtim", value));
			}
		}

		public string Subject
		{
			get
			{
				return (string)GetValue("subject", null);
			}
			set
			{
				SetItem(new RtfGroup2("subject", value));
			}
		}

		public string[] Keywords
		{
			get
			{
				string s = (string)GetValue("keywords", null);
				if (s == null)
				{
					return new string[0];
				}
				// Keywords are separated by commas or semicolons; empty parts are dropped.
				string[] parts = s.Split(new Char[]{',',';'}, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < parts.Length; i++)
				{
					parts[i] = parts[i].Trim();
				}
				return parts;
			}
			set
			{
				StringBuilder builder = new StringBuilder();
				for (int i = 0; i < value.Length; i++)
				{
					if (i > 0)
					{
						builder.Append(',');
					}
					builder.Append(value[i].Trim());
				}
				SetItem(new RtfGroup2("keywords", builder.ToString()));
			}
		}

		public string Company
		{
			get
			{
				return (string)GetValue("company", null);
			}
			set
			{
				// Company and manager are written as \* destinations, unlike the other fields.
				SetItem(new RtfDestination("company", value));
			}
		}

		public string Manager
		{
			get
			{
				return (string)GetValue("manager", null);
			}
			set
			{
				SetItem(new RtfDestination("manager", value));
			}
		}
		
		public string Comment
		{
			get
			{
				return (string)GetValue("doccomm", null);
			}
			set
			{
				SetItem(new RtfGroup2("doccomm", value));
			}
		}
		
		#region ** IRtfObject

		protected internal override bool IsUnique
		{
			get
			{
				return true;
			}
		}
		#endregion

		#endregion

		#region ** RtfCollection

		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			switch (name)
			{
				// All these names are read as date stamps.
				case "creatim":		//创建时间。Date the document was originally created
				case "revtim":		//修改时间。Date the document was last revised
				case "printim":		//Date the document was last printed
				case "buptim":		//Date the document was last backed up
				case "creationdate":	//\creatim 创建时间。Date the document was originally created
				case "revisiondate":	//\revtim 修改时间。Date the document was last revised
				case "printdate":		//\printim  Date the document was last printed
				case "backupdate":		//\buptim 备份日期。Date the document was last backed up

					RtfDateTime time = new RtfDateTime(reader);
					Add(time);
					return time;

				case "*":

					RtfDestination element = new RtfDestination(reader);
					Add(element);
					return element;

				default:

					RtfGroup2 text = new RtfGroup2(reader);
					Add(text);
					return text;
			}
		}
		#endregion

		#region ** RtfElement

		// Read from input stream
		public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#endregion
	}
}
