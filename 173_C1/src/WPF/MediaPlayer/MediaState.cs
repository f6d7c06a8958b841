namespace C1.WPF.MediaPlayer
{
	/// <summary>
	/// Specifies the state of media.
	/// </summary>
	public enum MediaState
	{
		/// <summary>
		/// No media is ready to play.
		/// </summary>
		NoMedia,

		/// <summary>
		/// The media is ready to start.
		/// </summary>
		Unstarted,

		/// <summary>
		/// The media is buffering and not playing.
		/// </summary>
		Buffering,

		/// <summary>
		/// The media is playing.
		/// </summary>
		Playing,

		/// <summary>
		/// The media is paused.
		/// </summary>
		Paused,
	}
}
