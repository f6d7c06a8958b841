using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

 namespace C1.Xaml.Imaging
{
    /// <summary>
    /// A drop-in replacement for image to allow animated gifs to be easily displayed in XAML.
    /// </summary>
    public class C1GifImage
    {
        private Uri _uriSource;
        private int _loopCount;
        C1Bitmap _bmp = new C1Bitmap();
        bool _autoPlay = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GifImage"/> class.
        /// </summary>
        public C1GifImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GifImage"/> class.
        /// </summary>
        /// <param name="uriSource">The URI source.</param>
        public C1GifImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }

        /// <summary>
        /// Implements an implicit conversion from <see cref="C1GifImage"/> 
        /// to <see cref="ImageSource"/>.
        /// </summary>
        /// <param name="gifImage">The gif image.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator ImageSource(C1GifImage gifImage)
        {
            return gifImage._bmp.ImageSource;
        }

        /// <summary>
        /// Gets or sets the URI source.
        /// </summary>
        /// <value>
        /// The URI source.
        /// </value>
        public Uri UriSource
        {
            get
            {
                return _uriSource;
            }
            
            set
            {
                SetUriSource(value);
            }
        }

        /// <summary>
        /// Sets the source from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public async void SetSource(Stream stream)
        {
            int bytesRead;
            // The whole stream is read into memory, so the stream must report its Length.
            byte[] buffer = new byte[stream.Length];
            int bytesRemaining = (int)stream.Length;
            while (bytesRemaining > 0)
            {
                // Read can return fewer bytes than asked, so the offset is derived from what is
                // still missing. With a Length of 1000 and a first read of 600, the next read
                // starts at offset 600 and asks for 400.
                bytesRead = stream.Read(buffer, (int)(stream.Length - bytesRemaining), bytesRemaining);
                bytesRemaining -= bytesRead;
            }
            // Decoding runs on the thread pool. CreateBitmap returns either a bitmap or the
            // exception it caught, so nothing is thrown across the await.
            object result = await Task.Run(() =>
            {
                return this.CreateBitmap(buffer);
            });
            InitialBitmap(result);
        }

        private void InitialBitmap(object result)
        {
            var bmp = result as C1Bitmap;
            var ex = result as Exception;
            if (bmp != null)
            {
                // _bmp is filled in place rather than replaced, so the instance the conversion
                // operator reads from stays the same.
                _bmp.BeginUpdate();
                _bmp.Copy(bmp, false);

                _bmp.Frames.Clear();
                _bmp.Frames.AddRange(bmp.Frames);
                _bmp.Frames.LoopCount = bmp.Frames.LoopCount;
                _bmp.EndUpdate();
            }
            else if (ex != null)
            {
                OnImageFailed(ex);
            }
            // This runs after both a successful and a failed load when AutoPlay is off.
            if (!this.AutoPlay)
            {
                Stop();
            }
        }

        private object CreateBitmap(byte[] buffer)
        {
            // can throw exceptions - strange, but true...
            try
            {
                var bmp = new C1Bitmap(new MemoryStream(buffer));
                // A loop count set before loading overrides the one stored in the file. Zero or a
                // negative value keeps the file's own count.
                if (_loopCount > 0)
                {
                    bmp.Frames.LoopCount = _loopCount;
                }
                return bmp;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to automatically start playing the image after it is loaded.
        /// </summary>
        /// <value>
        /// <c>true</c> if automatic play; otherwise, <c>false</c>.
        /// </value>
        public bool AutoPlay
        {
            get
            {
                return _autoPlay;
            }
            set
            {
                _autoPlay = value;
            }
        }

        /// <summary>
        /// Begins playing the animation.
        /// </summary>
        public void Play()
        {
            if (_bmp != null)
            {
                // A stopped animation starts from the beginning; any other state is resumed.
                if (_bmp.Frames.CurrentState == ClockState.Stopped)
                {
                    _bmp.Frames.BeginAnimation();
                }
                else
                {
                    _bmp.Frames.Resume();
                }
            }
        }
        /// <summary>
        /// Pauses the animation that is playing.
        /// </summary>
        public void Pause()
        {
            if (_bmp != null)
            {
                _bmp.Frames.Pause();
            }
        }
        /// <summary>
        /// Stops the image animation.
        /// </summary>
        public void Stop()
        {
            if (_bmp != null)
            {
                _bmp.Frames.Stop();
            }
        }

        /// <summary>
        /// Gets or sets the loop count.
        /// </summary>
        /// <value>
        /// The loop count.
        /// </value>
        public int LoopCount
        {
            get
            {
                // An explicit loop count wins; otherwise the count read from the loaded frames is
                // reported.
                return _loopCount > 0 ? _loopCount : _bmp == null ? 0 : _bmp.Frames.LoopCount;
            }
            set
            {
                _loopCount = value;
                if (_bmp != null)
                {
                    _bmp.Frames.LoopCount = value;
                }
            }
        }
        /// <summary>
        /// Gets the frame count.
        /// </summary>
        public int FrameCount
        {
            get
            {
                return _bmp == null ? 0 : _bmp.Frames.Count;
            }
        }

        /// <summary>
        /// Gets raised if there is a failure in loading the image.
        /// </summary>
        public event EventHandler<ImageFailedExceptionEventArgs> ImageFailed;

        private async void SetUriSource(Uri uriSource)
        {
            // Assigning the current URI again does nothing, so no reload happens.
            if (uriSource != this.UriSource)
            {
                _uriSource = uriSource;
                if (_uriSource == null)
                {
                    InitialBitmap(new C1Bitmap());
                }
                else
                {
                    // SetUriSource is async void, so load errors are caught here and raised as
                    // ImageFailed instead of escaping the setter.
                    try
                    {
                        await LoadAsync(_uriSource);
                    }
                    catch (Exception e)
                    {
                        OnImageFailed(e);
                    }
                }
            }
        }

        private void OnImageFailed(Exception e)
        {
            // With no handlers attached, the failure is silently dropped.
            if (ImageFailed != null)
            {
                ImageFailed(this, new ImageFailedExceptionEventArgs(e));
            }
        }

        /// <summary>
        /// Loads image from the specified URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        public async Task LoadAsync(Uri uri)
        {
            StorageFile storageFile = await ImageResources.GetResourceAsync(uri);

            if (storageFile != null)
            {
                await LoadAsync(storageFile);
            }
            // Files for URIs that are not ms-appx are permanently deleted once loading is done.
            if (!uri.OriginalString.StartsWith("ms-appx:/"))
            {
                await storageFile.DeleteAsync(StorageDeleteOption.PermanentDelete);
            }
        }
        /// <summary>
        /// Asynchronously loads image from the specified storage file.
        /// </summary>
        /// <param name="storageFile">The storage file.</param>
        public async Task LoadAsync(StorageFile storageFile)
        {
            using (var imageStream = await storageFile.OpenStreamForReadAsync())
            {
                // The read loop in SetSource runs before its first await, so the buffer is full
                // before this using block disposes the stream.
                SetSource(imageStream);
            }
        }

    }
}
