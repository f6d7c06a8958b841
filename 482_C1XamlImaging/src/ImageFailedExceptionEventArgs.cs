/*
 * Carries the exception behind an ImageFailed notification to its handlers.
 */
using System;

namespace C1.Xaml.Imaging
{
	public class ImageFailedExceptionEventArgs : EventArgs
	{
		public Exception ErrorException { get; private set; }
        public ImageFailedExceptionEventArgs(Exception error)
        {
            this.ErrorException = error;
        }
	}
}
