/*
 * Holds the initial toggle state of an image, which defaults to False. The state is written only
 * when it differs from that default.
 */
using System.Reflection;
using System.Xml.Serialization;
using System.Drawing.Design;

using C1.FenleVel;
using C1.FenleVel.Serialization;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class ToggleImage
	{
		[XmlElement("InitialState")]
		private RdlBool _initialState = c_DefInitialState;
		
		public ToggleImage()
		{
		}

		/// <summary>
		/// Reports whether any member differs from its default, so a caller can skip the whole
		/// element when nothing has changed.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeInitialState();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeInitialState()
		{
			return _initialState != c_DefInitialState;
		}

		public void AssignFrom(ToggleImage source)
		{
			_initialState = source._initialState;
		}

		public RdlBool InitialState
		{
			get { return _initialState; }
			set { _initialState = value; }
		}

		private readonly static RdlBool c_DefInitialState = RdlBool.False;
	}
}
