/*
 * Integer-backed options for bookmark links, compression, font kind, image quality and image
 * sizing; CompressionEnum uses the same numeric values as CompressionLevelEnum.
 */
namespace C1.TorveRex
{
	internal enum BookmarkInfoEnum
	{
		Parent = 0,
		FirstChild = 1,
		LastChild = 2,
		Previous = 3,
		Next = 4,
		ChildCount = 5,
	}

	internal enum CompressionEnum
	{
		None = 0,
		BestSpeed = 1,
		BestCompression = 9,
		Default = -1,
	}

	internal enum FontTypeEnum
	{
		Standard = 0,
		TrueType = 1,
		Embedded = 2,
	}

	internal enum ImageQualityEnum
	{
		Low = 0,
		Medium = 1,
		Default = 2,
		High = 3,
	}

	internal enum ImageSizeModeEnum
	{
		Clip = 0,
		Stretch = 1,
		Scale = 2,
	}
}
