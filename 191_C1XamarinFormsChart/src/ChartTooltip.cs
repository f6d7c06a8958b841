using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// Represents a frame used to display floating tool tip window with custom contents.
	/// </summary>
	public class ChartTooltip : Frame
	{
		/// <summary>
		/// The same padding is used on all four sides.
		/// </summary>
		private const int Margin = 5;
		private Thickness pad;
		private object content;
		private bool isOpen;
	
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartTooltip"/> class.
		/// </summary>
		public ChartTooltip()
		{
			Initialize();
		}

		private void Initialize()
		{
			InternalPoint = new Point();
			// This assigns the tooltip's own Padding property declared below, which forwards to the Frame's.
			Padding = new Thickness(Margin, Margin, Margin, Margin);
			BackgroundColor = ThemeEx.HeaderBackgroundColor;
		}

		/// <summary>
		/// Gets or sets target point for tool tip window. Note: not support yet.
		/// </summary>
		public Point? Point { get; set; }

		/// <summary>
		/// Gets or sets Internal <see cref="Point"/> object presents container point for tool tip window.
		/// </summary>
		internal Point InternalPoint { get; set; }

		/// <summary>
		/// Gets or sets whether tool tip is open.
		/// </summary>
		public bool IsOpen
		{
			get { return isOpen; }
			set
			{
				isOpen = value; 
				InternalIsOpen = value;
			}
		}

		/// <summary>
		/// Only changes visibility. The getter reads the field behind IsOpen, so setting this alone
		/// does not change what either property returns.
		/// </summary>
		internal bool InternalIsOpen 
		{
			get { return isOpen; }
			set 
			{
				IsVisible = value;
			}
		}

		internal object InternalContent
		{
			get { return content; }
			set 
			{
				content = value;
			}
		}


		/// <summary>
		/// This hides Frame.Padding with a plain field; values stored here are also passed to the
		/// frame's bindable Padding property.
		/// </summary>
		public Thickness Padding 
		{ 
			get {return pad;} 
			set { pad = value; base.Padding = value; }
		}
	}

}
