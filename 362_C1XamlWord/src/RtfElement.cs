#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
	internal abstract class RtfElement {
		private int _depth;

		public RtfElement() {
			// -1 means the depth has not been assigned yet.
			_depth = -1;
		}

		#region Properties

		public abstract RtfElementType Type { get; }
		
		internal int Depth {
			get { return _depth; }
			set { _depth = value; }
		}

		#endregion
	}

	internal class RtfNewLineElement : RtfElement {
		public RtfNewLineElement() {
		}

		public override RtfElementType Type { get { return RtfElementType.NewLine; } }

		public override string ToString() {
			return System.Environment.NewLine;
		}
	}

	internal class RtfSemicolonElement : RtfElement {
		public RtfSemicolonElement() {
		}

		public override RtfElementType Type { get { return RtfElementType.Semicolon; } }

		public override string ToString() {
			return ";";
		}
	}

	/// <summary>
	/// One element stands for either brace; Closed chooses whether it prints as "{" or "}".
	/// </summary>
	internal class RtfGroupElement : RtfElement {
		private long _position;
		private bool _closed;

		public RtfGroupElement(long position) {
			_position = position;
			_closed = false;
		}

		#region Properties

		internal long Position { get { return _position; } }

		internal bool Closed {
			get { return _closed; }
			set { _closed = value; }
		}

		// The name the Windows Forms model's files linked into this project (302, 018, 021) read it by.
		internal bool Clossed { get { return _closed; } }

		#endregion

		#region Inherited

		public override RtfElementType Type { get { return RtfElementType.OrdinaryGroup; } }

		public override string ToString() {
			return _closed ? "}" : "{";
		}

		#endregion
	}

	internal class RtfSpecificGroupElement : RtfGroupElement {
		public RtfSpecificGroupElement(long position) : base(position) {
		}

		#region Inherited

		public override RtfElementType Type { get { return RtfElementType.SpecificGroup; } }

		public override string ToString() {
			// An open specific group prints as the brace followed by the star marker and a
			// backslash, so the control word that follows must be written without its own
			// backslash.
			return Closed ? "}" : "{\\*\\";
		}

		#endregion
	}

	internal abstract class RtfAttributeElement : RtfElement {
		public RtfAttributeElement() {
		}

		#region Properties

		/// <summary>
		/// Returns the number for number elements, the text for text elements, and null for any
		/// other subclass.
		/// </summary>
		public object Value {
			get {
				RtfNumberElement nel = this as RtfNumberElement;
				if (nel != null) return nel.Number;

				RtfTextElement tel = this as RtfTextElement;
				if (tel != null) return tel.Text;

				return null;
			}
		}

		#endregion
	}

	internal class RtfTextElement : RtfAttributeElement {
		private string _value;

		public RtfTextElement(string value) {
			_value = value;
		}

		#region Properties

		public string Text { get { return _value; } }

		#endregion

		#region Inherited

		public override RtfElementType Type { get { return RtfElementType.TextAttribute; } }

		public override string ToString() {
			return _value;
		}

		#endregion
	}
}
