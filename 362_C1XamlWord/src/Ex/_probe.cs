namespace C1.Xaml.Word.Fields { class _P{} } namespace C1.Xaml.Word.RtfBaseObjects { class _P{} } namespace C1.Xaml.Word.Reflector { class _P{} }
namespace C1.Xaml.Imaging { public enum ContainerFormat { Bmp, Png, Ico, Jpeg, Tiff, Gif, JpegXR } public enum PixelFormat { Bgr32 } }
