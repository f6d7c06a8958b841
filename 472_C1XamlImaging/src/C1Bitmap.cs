// Written from its callers (the GIF codec and its frame reader, C1GifImage): no UWP part holds C1.Xaml.Imaging's
// C1Bitmap, its animation frames or FrameDisposal. A C1Bitmap keeps its pixels as RGBA bytes; its ImageSource is a
// WriteableBitmap made on first use and refreshed after each update; its frames play a decoded GIF's animation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Imaging
{
    /// <summary>
    /// What is done with a GIF frame's area before the next frame is drawn.
    /// </summary>
    public enum FrameDisposal
    {
        /// <summary>Not specified: the frame stays.</summary>
        None = 0,
        /// <summary>The frame stays; the next one is drawn over it.</summary>
        DoNotDispose = 1,
        /// <summary>The frame's area is cleared.</summary>
        RestoreBackground = 2,
        /// <summary>The area returns to what it showed before the frame.</summary>
        RestorePrevious = 3,
    }

    /// <summary>
    /// A bitmap in memory: its size and its pixels as RGBA bytes, row by row, with the frames of an animation.
    /// </summary>
    public partial class C1Bitmap
    {
        byte[] _data = new byte[0];
        int _updating;
        WriteableBitmap _image;
        readonly FrameCollection _frames;

        /// <summary>Creates an empty bitmap.</summary>
        public C1Bitmap()
        {
            _frames = new FrameCollection(this);
        }

        /// <summary>Creates a bitmap from an image stream (GIF).</summary>
        public C1Bitmap(Stream stream) : this()
        {
            var start = stream.Position;
            var header = new byte[3];
            int read = stream.Read(header, 0, 3);
            stream.Position = start;
            if (read == 3 && Match(header, GifCodec.Signature))
            {
                GifCodec.Decode(this, stream);
            }
            else
            {
                // the JPEG codec (JpgCodec) reads through FluxJpeg, which no registry serves
                throw new NotSupportedException("Only GIF images can be decoded.");
            }
        }

        /// <summary>Gets the width in pixels.</summary>
        public int Width { get; private set; }

        /// <summary>Gets the height in pixels.</summary>
        public int Height { get; private set; }

        /// <summary>Gets the frames of an animated image (the first is this bitmap's own).</summary>
        public FrameCollection Frames { get { return _frames; } }

        /// <summary>Gets an image that shows the bitmap, updated after each change.</summary>
        public ImageSource ImageSource
        {
            get
            {
                if (_image == null && Width > 0 && Height > 0)
                {
                    _image = new WriteableBitmap(Width, Height);
                    Refresh();
                }
                return _image;
            }
        }

        /// <summary>Gets whether bytes start with a signature.</summary>
        public static bool Match(byte[] data, byte[] signature)
        {
            if (data == null || signature == null || data.Length < signature.Length)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Holds the image back until <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>Shows the changes made since <see cref="BeginUpdate"/>.</summary>
        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0)
            {
                Refresh();
            }
        }

        /// <summary>Resizes the bitmap; its pixels become transparent.</summary>
        public void SetSize(int width, int height)
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentOutOfRangeException(width < 0 ? "width" : "height");
            }
            Width = width;
            Height = height;
            _data = new byte[width * height * 4];
            if (_image != null && (_image.PixelWidth != width || _image.PixelHeight != height))
            {
                _image = null;
            }
        }

        /// <summary>Gets the pixels as RGBA bytes, row by row; changes show after <see cref="EndUpdate"/>.</summary>
        public byte[] GetImageData()
        {
            return _data;
        }

        /// <summary>Gets the index in the image data of a pixel's first byte.</summary>
        public int GetPixelIndex(int x, int y)
        {
            return (y * Width + x) * 4;
        }

        /// <summary>Takes another bitmap's size and pixels, and its frames if asked.</summary>
        public void Copy(C1Bitmap source, bool copyFrames)
        {
            SetSize(source.Width, source.Height);
            Buffer.BlockCopy(source._data, 0, _data, 0, _data.Length);
            if (copyFrames)
            {
                _frames.Clear();
                _frames.AddRange(source._frames);
                _frames.LoopCount = source._frames.LoopCount;
            }
            Refresh();
        }

        internal void Refresh()
        {
            if (_updating > 0 || _image == null)
            {
                return;
            }
            // the image wants premultiplied BGRA
            var bgra = new byte[_data.Length];
            for (int i = 0; i < _data.Length; i += 4)
            {
                int a = _data[i + 3];
                bgra[i] = (byte)(_data[i + 2] * a / 255);
                bgra[i + 1] = (byte)(_data[i + 1] * a / 255);
                bgra[i + 2] = (byte)(_data[i] * a / 255);
                bgra[i + 3] = (byte)a;
            }
            using (var stream = _image.PixelBuffer.AsStream())
            {
                stream.Write(bgra, 0, bgra.Length);
            }
            _image.Invalidate();
        }
    }

    /// <summary>
    /// A frame of an animation: its pixels, where it is drawn, how long it shows and what follows it.
    /// </summary>
    public class AnimationFrame
    {
        internal AnimationFrame(GifInfo info, C1Bitmap bitmap)
        {
            Left = info.Left;
            Top = info.Top;
            Width = bitmap.Width;
            Height = bitmap.Height;
            Delay = TimeSpan.FromMilliseconds(info.Delay);
            Disposal = info.FrameDisposal;
            Pixels = (byte[])bitmap.GetImageData().Clone();
        }

        /// <summary>Gets the frame's left edge in the image.</summary>
        public int Left { get; private set; }
        /// <summary>Gets the frame's top edge in the image.</summary>
        public int Top { get; private set; }
        /// <summary>Gets the frame's width.</summary>
        public int Width { get; private set; }
        /// <summary>Gets the frame's height.</summary>
        public int Height { get; private set; }
        /// <summary>Gets how long the frame shows.</summary>
        public TimeSpan Delay { get; private set; }
        /// <summary>Gets what is done with the frame's area before the next frame.</summary>
        public FrameDisposal Disposal { get; private set; }
        internal byte[] Pixels { get; private set; }
    }

    /// <summary>
    /// The frames of an animated bitmap, which it plays into the bitmap's pixels.
    /// </summary>
    public class FrameCollection : List<AnimationFrame>
    {
        readonly C1Bitmap _owner;
        DispatcherTimer _timer;
        int _current = -1, _loop;
        byte[] _previous;

        internal FrameCollection(C1Bitmap owner)
        {
            _owner = owner;
            CurrentState = ClockState.Stopped;
        }

        /// <summary>Gets or sets how often the animation plays (0: forever).</summary>
        public int LoopCount { get; set; }

        /// <summary>Gets whether the animation plays, is paused (filling) or stopped.</summary>
        public ClockState CurrentState { get; private set; }

        /// <summary>Gets the index of the frame shown, or -1.</summary>
        public int CurrentFrame { get { return _current; } }

        /// <summary>Plays the animation from its first frame.</summary>
        public void BeginAnimation()
        {
            if (Count == 0)
            {
                return;
            }
            _loop = 0;
            _current = -1;
            ShowNext();
            if (Count > 1)
            {
                if (_timer == null)
                {
                    _timer = new DispatcherTimer();
                    _timer.Tick += (s, e) => OnTick();
                }
                _timer.Interval = this[_current].Delay;
                _timer.Start();
            }
            CurrentState = ClockState.Active;
        }

        /// <summary>Holds the animation at the frame shown.</summary>
        public void Pause()
        {
            if (CurrentState == ClockState.Active)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                }
                CurrentState = ClockState.Filling;
            }
        }

        /// <summary>Goes on from the frame shown.</summary>
        public void Resume()
        {
            if (CurrentState == ClockState.Filling)
            {
                if (_timer != null)
                {
                    _timer.Start();
                }
                CurrentState = ClockState.Active;
            }
        }

        /// <summary>Stops the animation.</summary>
        public void Stop()
        {
            if (_timer != null)
            {
                _timer.Stop();
            }
            CurrentState = ClockState.Stopped;
        }

        void OnTick()
        {
            if (!ShowNext())
            {
                Stop();
                return;
            }
            _timer.Interval = this[_current].Delay;
        }

        /// <summary>
        /// Disposes of the frame shown and draws the next one over the image; false when the last loop has ended.
        /// </summary>
        internal bool ShowNext()
        {
            var data = _owner.GetImageData();
            if (_current > -1)
            {
                var shown = this[_current];
                if (shown.Disposal == FrameDisposal.RestoreBackground)
                {
                    Fill(data, shown, null);
                }
                else if (shown.Disposal == FrameDisposal.RestorePrevious && _previous != null)
                {
                    Buffer.BlockCopy(_previous, 0, data, 0, data.Length);
                }
            }
            int next = _current + 1;
            if (next >= Count)
            {
                _loop++;
                if (LoopCount > 0 && _loop >= LoopCount)
                {
                    return false;
                }
                next = 0;
                Array.Clear(data, 0, data.Length);
            }
            _current = next;
            var frame = this[_current];
            _previous = frame.Disposal == FrameDisposal.RestorePrevious ? (byte[])data.Clone() : null;
            Fill(data, frame, frame.Pixels);
            _owner.Refresh();
            return true;
        }

        /// <summary>Draws a frame's opaque pixels into the image, or clears its area when pixels is null.</summary>
        void Fill(byte[] data, AnimationFrame frame, byte[] pixels)
        {
            for (int y = 0; y < frame.Height; y++)
            {
                int ty = frame.Top + y;
                if (ty >= _owner.Height)
                {
                    break;
                }
                for (int x = 0; x < frame.Width; x++)
                {
                    int tx = frame.Left + x;
                    if (tx >= _owner.Width)
                    {
                        break;
                    }
                    int t = _owner.GetPixelIndex(tx, ty);
                    if (pixels == null)
                    {
                        data[t] = data[t + 1] = data[t + 2] = data[t + 3] = 0;
                        continue;
                    }
                    int s = (y * frame.Width + x) * 4;
                    if (pixels[s + 3] != 0)
                    {
                        Buffer.BlockCopy(pixels, s, data, t, 4);
                    }
                }
            }
        }
    }
}
