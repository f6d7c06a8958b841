/*
 * Invisible marker element that holds a link's href, target and name, each read back as an empty
 * string when unset. Start tells an opening marker apart from a closing one.
 */
namespace C1.Framework.Html
{
	public class HyperlinkElement : Element
	{
		private string _href;
		private string _target;
		private string _name;
		private bool _start;

		public HyperlinkElement()
		{
			Visible = false;
		}

		public string HRef
		{
			get
			{
				return _href ?? string.Empty;
			}
			set
			{
				_href = value;
			}
		}
		public string Target
		{
			get
			{
				return _target ?? string.Empty;
			}
			set
			{
				_target = value;
			}
		}
		public string Name
		{
			get
			{
				return _name ?? string.Empty;
			}
			set
			{
				_name = value;
			}
		}
		public bool Start
		{
			get
			{
				return _start;
			}
			set
			{
				_start = value;
			}
		}
	}
}
