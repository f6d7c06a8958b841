using System.Collections.Generic;
using System.Globalization;

namespace C1.Silverlight.Maps
{
	/// <summary>
	/// A QuadTreeTileSource contains tile images of the map graphics.
	/// A region of the world map is converted to a square image array for the specific zoom level, 
	/// because the surface of the earth is curved. A large image is divided into smaller square tile 
	/// images (for example,256 pixels in each dimension) and stored in subfolders in the cache.
	/// </summary>
	public abstract class QuadTreeTileSource : C1MultiScaleTileSource
	{
		private string UriFormat
		{
			get;
			set;
		}

		/// <summary>
		/// Cloud Made QuadCode
		/// </summary>
		protected string QuadCode
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QuadTreeTileSource"/> class.
		/// </summary>
		/// <param name="uriFormat">The URI format.</param>
		/// <param name="code">The code.</param>
		/// <param name="size">The size.</param>
		/// <param name="tileSize">Size of the tile.</param>
		protected QuadTreeTileSource(string uriFormat, string code, int size, int tileSize)
			: base(size, size, tileSize, tileSize, 0)
		{
			this.UriFormat = uriFormat;
			this.QuadCode = code;
		}

		/// <summary>
		/// Gets the tile layers.
		/// </summary>
		/// <param name="tileLevel">The tile level.</param>
		/// <param name="tilePositionX">The tile position X.</param>
		/// <param name="tilePositionY">The tile position Y.</param>
		/// <param name="tileImageLayerSources">The tile image layer sources.</param>
		protected override void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources)
		{
			// Levels up to 8 get no image; the quad key length is the level minus 8, so level 9
			// gives a one-character key.
			if (tileLevel <= 8)
			{
				return;
			}

			var quadTreeTileKey = QuadTreeCodify(tileLevel - 8, tilePositionX, tilePositionY, QuadCode);

			// The first placeholder is the position in QuadCode of the key's last character, which
			// picks the server number; the second is the full key.
			tileImageLayerSources.Add(new System.Uri(string.Format(CultureInfo.InvariantCulture, UriFormat, QuadCode.IndexOf(quadTreeTileKey[quadTreeTileKey.Length - 1]), quadTreeTileKey)));
		}

		/// <summary>
		/// Builds a quad key of length level, most significant bit first; each character is cod
		/// indexed by (x bit &lt;&lt; 1) | y bit. With cod "0213", x=1, y=0, level 1: index 2 gives
		/// "1".
		/// </summary>
		internal static string QuadTreeCodify(int level, int x, int y, string cod)
		{
			string str = string.Empty;
			// An empty string comes back when level is zero or negative.
			for (int i = level; i > 0; i--)
			{
				str = string.Concat(str, cod[((x >> (i - 1)) << 1) & 2 | (y >> (i - 1)) & 1]);
			}

			return str;
		}
	}
}
