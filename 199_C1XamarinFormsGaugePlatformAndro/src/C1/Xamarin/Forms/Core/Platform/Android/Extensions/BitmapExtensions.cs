/*
 * Encodes an Android bitmap as PNG through CompressBitmap, either into an in-memory byte array or
 * into a file under external storage. After writing the file, a media-scan broadcast is sent for
 * it.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using System;
using System.IO;
using Environment = Android.OS.Environment;

namespace C1.Xamarin.Forms.Core.Platform.Android.Extensions
{
    internal static class BitmapExtensions
    {
        public static byte[] ToByteArray(this Bitmap bitmap)
        {
            var stream = new MemoryStream();
            CompressBitmap(bitmap, stream);
            return stream.ToArray();
        }

        public static void SaveToDisk(this Bitmap bitmap, Context context, string folderName, string fileName)
        {
            // A blank or whitespace-only folder name becomes the current time in round-trip
            // format; dots become separators, so "A.B" yields nested folders A/B.
            folderName = string.IsNullOrWhiteSpace(folderName) ? DateTime.Now.ToString("o") : folderName.Replace('.', '/');
            var directoryPath = new Java.IO.File(Environment.ExternalStorageDirectory, string.Format("TestCaseBitmaps/{0}", folderName));
            // Creates any missing parent folders; the returned success flag is ignored.
            directoryPath.Mkdirs();
            var filePath = new Java.IO.File(string.Format("{0}/{1}.png", directoryPath, fileName));
            var stream = new FileStream(string.Format("{0}/{1}.png", directoryPath, fileName), FileMode.Create);

            try
            {
                CompressBitmap(bitmap, stream);
                stream.Flush();
                stream.Close();
                var scanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                var contentUri = global::Android.Net.Uri.FromFile(filePath);
                scanIntent.SetData(contentUri);
                // Sent only after the stream is flushed and closed, so the scan sees the finished
                // file.
                context.SendBroadcast(scanIntent);
                stream = null;
            }
            catch (Exception e)
            {
                // Errors are logged with an empty tag and not rethrown, so callers get no failure
                // signal.
                Log.Error("", "C1.Xamarin.Forms.Core.Platform.Android.Extensions.BitmapExtensions.SaveToDisk(): " + e.Message);
            }
        }

        public static void CompressBitmap(Bitmap bitmap, Stream stream)
        {
            // PNG is lossless, so the quality value of 100 has no effect on the output.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
        }
    }
}
