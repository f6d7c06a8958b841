/*
 * Loads an animated GIF from a URI or stream and exposes its frames as an ImageSource with
 * playback control. A URI goes from SetUriSource to LoadAsync, which resolves it to a StorageFile
 * and opens a stream for SetSource. SetSource reads the bytes, decodes them on a worker thread
 * through CreateBitmap, and merges the result into the long-lived _bmp through InitialBitmap.
 * Decode failures and load exceptions are raised through ImageFailed and are not thrown to the
 * caller. The LoopCount and AutoPlay settings are held here and applied to each newly loaded
 * bitmap.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage;


namespace C1.Xaml.Imaging
{
	public class C1GifImage
	{
        #region Constructor
        public C1GifImage()
        {
        }

        public C1GifImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the ImageSource of _bmp. Loads copy into that field rather than reassign it, so
        /// the same C1Bitmap keeps backing the converted source after later loads.
        /// </summary>
        public static implicit operator ImageSource(C1GifImage gifImage)
        {
            return gifImage._bmp.ImageSource;
        }
        #endregion

        #region Properties
        private Uri _uriSource;
        /// <summary>
        /// Loop count set by the caller. Zero or less means the count decoded from the file is used
        /// instead.
        /// </summary>
        private int _loopCount;

        public Uri UriSource
        {
            get
            {
                return this._uriSource;
            }

            set
            {
                SetUriSource(value);
            }
        }

		/// <summary>
		/// Because this is async void, callers cannot await the load or catch its errors.
		/// Completion shows only as _bmp updating or ImageFailed being raised.
		/// </summary>
		public async void SetSource(Stream stream)
		{
			var buffer = new byte[stream.Length];
			// readCount holds the bytes still missing, and each Read writes at offset Length minus
			// readCount. Example: a 1000-byte stream returning 600 and then 400 is read at offsets
			// 0 and 600. All reading happens before the first await, so the stream is consumed
			// before control returns to LoadAsync's using block.
			var readCount = (int)stream.Length;
			while (readCount > 0)
			{
				readCount -= stream.Read(buffer, buffer.Length - readCount, readCount);
			}
			// Decoding runs on the thread pool. CreateBitmap hands back either the bitmap or the
			// exception as object, so no exception escapes the task.
			object result = await Task.Run(() => CreateBitmap(buffer));
			InitialBitmap(result);
		}

        /// <summary>
        /// Copies the decoded frames into the existing _bmp between BeginUpdate and EndUpdate,
        /// replacing its previous frames and loop count.
        /// </summary>
        private void InitialBitmap(object result)
        {
            var bmp = result as C1Bitmap;
            var error = result as Exception;
            if (bmp != null)
            {
                _bmp.BeginUpdate();
                _bmp.Copy(bmp, false);
                _bmp.Frames.Clear();
                _bmp.Frames.AddRange(bmp.Frames);
                _bmp.Frames.LoopCount = bmp.Frames.LoopCount;
                _bmp.EndUpdate();
            }
            else if (error != null)
            {
				OnImageFailed(error);
            }
            // Runs after both success and failure, so with AutoPlay off the animation is stopped
            // after every load attempt.
            if (!AutoPlay)
            {
                Stop();
            }
        }

        private object CreateBitmap(byte[] buffer)
        {
            try
            {
                var bmp = new C1Bitmap(new System.IO.MemoryStream(buffer));
                // A caller-set LoopCount overrides the value that was decoded from the file.
                if (_loopCount > 0)
                {
                    bmp.Frames.LoopCount = _loopCount;
                }
                return bmp;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        private C1Bitmap _bmp = new C1Bitmap();
        private bool _autoPlay = true;

        public bool AutoPlay
        {
            get
            {
                return this._autoPlay;
            }

            set
            {
                this._autoPlay = value;
            }
        }

        public void Play()
        {
            if (_bmp != null)
            {
                // A stopped animation restarts through BeginAnimation. Any other state, such as
                // paused, is resumed from where it is.
                if (_bmp.Frames.CurrentState == Windows.UI.Xaml.Media.Animation.ClockState.Stopped)
                {
                    _bmp.Frames.BeginAnimation();
                }
                else
                {
                    _bmp.Frames.Resume();
                }
            }
        }

        public void Pause()
        {
            if (_bmp != null)
            {
                _bmp.Frames.Pause();
            }
        }

        public void Stop()
        {
            if (_bmp != null)
            {
                _bmp.Frames.Stop();
            }
        }

        public int LoopCount
        {
            get
            {
                // Example: with _loopCount 3 this returns 3 whatever the file says. With
                // _loopCount 0 it returns the loop count of the loaded frames.
                return _loopCount > 0 ? _loopCount : (_bmp == null ? 0 : _bmp.Frames.LoopCount);
            }

            set
            {
                // Setting 0 clears the override, so the next load keeps the file's own loop count.
                _loopCount = value;
                if (_bmp != null)
                {
                    _bmp.Frames.LoopCount = value;
                }
            }
        }

        public int FrameCount
        {
            get
            {
                return _bmp == null ? 0 : _bmp.Frames.Count;
            }
        }

        #endregion

        #region ImageFailed

        public event EventHandler<ImageFailedExceptionEventArgs> ImageFailed;

        private async void SetUriSource(Uri uriSource)
        {
            // Assigning the same Uri again does nothing. A null Uri merges an empty C1Bitmap,
            // which clears the frames.
            if (uriSource != this._uriSource)
            {
                this._uriSource = uriSource;
                if (this._uriSource == null)
                {
                    InitialBitmap(new C1Bitmap());
                }
                else
                {
                    try
                    {
                        await LoadAsync(this._uriSource);
                    }
                    catch (Exception ex)
                    {
                        OnImageFailed(ex);
                    }
                }
                
            }
        }

        private void OnImageFailed(Exception e)
        {
            if (ImageFailed != null)
            {
                ImageFailed(this, new ImageFailedExceptionEventArgs(e));
            }
        }

        #endregion

        #region LoadAsync
        public async Task LoadAsync(Uri uri)
        {
            // A null result skips loading.
            var storageFile = await ResourceLoader.GetResourceAsync(uri);

            if (storageFile != null)
                await LoadAsync(storageFile);

			// try to delete the temporary file
			if (!uri.OriginalString.StartsWith("ms-appx:/"))
				await storageFile.DeleteAsync(StorageDeleteOption.PermanentDelete);
        }

		public async Task LoadAsync(StorageFile storageFile)
		{
			using (Stream stream = await storageFile.OpenStreamForReadAsync())
			{
				SetSource(stream);
			}
		}
		#endregion LoadAsync

	}
}
