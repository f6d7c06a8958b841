namespace C1.WPF.Extended
{
    /// <summary>
    /// Defines the possible render modes for <see cref="C1.WPF.Extended.C1Flyout"/> (CTP).
    /// </summary>
    public enum AnimationType
    {
		/// <summary>
		/// No effect (i.e. simple visibililty change)
		/// </summary>
		None,
		/// <summary>
		/// Fades to visible
		/// </summary>
		Fade,
		/// <summary>
		/// Scrolls
		/// </summary>
		Scroll,
		/// <summary>
		/// Hides by revealing a border around element
		/// </summary>
		Blind,
		/// <summary>
		/// Hides with a bounce effect
		/// </summary>
		Bounce,
		/// <summary>
		/// Hides like opening curtain
		/// </summary>
		Clip,
		/// <summary>
		/// Hides by dropping out of view
		/// </summary>
		Drop,
		/// <summary>
		/// Hides by folding vertically, then horizontally
		/// </summary>
		Fold,
		/// <summary>
		/// Hides by increasing size and decreasing opacity
		/// </summary>
		Puff,
		/// <summary>
		/// Hides with repeated showing/hiding
		/// </summary>
		Pulsate,
		/// <summary>
		/// Hides by resizing, can be anchored in a corner/center
		/// </summary>
		Scale,
		/// <summary>
		/// Hides with a shake back/forth effect
		/// </summary>
		Shake
    }

	/// <summary>
	/// Defines the zones of a page.
	/// </summary>
	public enum BookZone
	{
		/// <summary>
		/// The right upper corner of the page.
		/// </summary>
		TopRight = 4,
		/// <summary>
		/// The right lower corner of the page.
		/// </summary>
		BottomRight = 5,
		/// <summary>
		/// The left upper corner of the page.
		/// </summary>
		TopLeft = 2,
		/// <summary>
		/// The left lower corner of the page.
		/// </summary>
		BottomLeft = 1,
		/// <summary>
		/// The centre of the page.
		/// </summary>
		Center = 3,
		/// <summary>
		/// Not in page.
		/// </summary>
		Out = 0
	}

	/// <summary>
	/// Defines the possible animation modes for <see cref="C1.WPF.Extended.C1Flyout"/> (CTP).
	/// </summary>
	public enum AnimationMode
    {
        /// <summary>
        /// Continuous animation mode.
        /// </summary>
        Continuous,

        /// <summary>
        /// Synchronous animation mode.
        /// </summary>
        Synchronous
    }

    /// <summary>
    /// Defines the possible animation origins for <see cref="C1.WPF.Extended.C1Flyout"/> (CTP).
    /// </summary>
    public enum AnimationOrigin
    {
        /// <summary>
        /// The animation starts at the first state of the <see cref="C1.WPF.Extended.C1Flyout"/>.
        /// </summary>
        First,

        /// <summary>
        /// The animation starts at the end state of the <see cref="C1.WPF.Extended.C1Flyout"/>.
        /// </summary>
        End
    }
}
