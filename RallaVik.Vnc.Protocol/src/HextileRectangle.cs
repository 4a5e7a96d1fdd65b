using System;
using System.Collections.Generic;
using System.Drawing;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a Hextile update: the rectangle in tiles of up to 16x16 pixels, left to right
	/// and top to bottom, each raw or a background with single colour sub-rectangles.
	/// </summary>
	public class HextileRectangle : DisplayRectangleUpdate, ISpecializedSerializable
	{
		private const int TileSize = 16;

		// Bits of the sub-encoding byte that starts each tile.
		private const byte RawTile = 1;
		private const byte BackgroundSpecified = 2;
		private const byte ForegroundSpecified = 4;
		private const byte AnySubRectangles = 8;
		private const byte SubRectanglesColored = 16;

		private List<HextileTile> tiles = new List<HextileTile>();
		private bool subRectanglesAreColored;

		/// <summary>
		/// Creates a new instance of <see cref="HextileRectangle"/>.
		/// </summary>
		public HextileRectangle() : base(PixelEncodingType.HextileEncoding)
		{
		}

		/// <summary>
		/// Gets whether each sub-rectangle of the tile being read carries its own colour.
		/// </summary>
		public bool SubRectanglesAreColored
		{
			get
			{
				return this.subRectanglesAreColored;
			}
		}
		#region ProtocolMessage Members

		/// <summary>
		/// Causes the message to display itself to the current output device.
		/// </summary>
		public override void DisplayUpdate()
		{
			IFrameBuffer output = this.OutputDevice;
			output.StartUpdate(this);
			foreach (HextileTile tile in this.tiles)
			{
				if (tile.RawPixels != null)
				{
					RawEncodingUpdate.DisplayPixels(output, this.PixelFormat, tile.RawPixels, tile.Area);
					continue;
				}
				output.FillRectangle(tile.Background.Color, tile.Area);
				foreach (HextileSubRectangle subRectangle in tile.SubRectangles)
				{
					subRectangle.DisplayUpdate(output, tile.Area);
				}
			}
			output.EndUpdate();
		}
		#endregion
		#region ISpecializedSerializable Members

		/// <summary>
		/// Called when serializing the instance. Updates are only ever read from the host.
		/// </summary>
		public void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug)
		{
			throw new NotSupportedException("Serialization of HextileRectangle instances is not supported.");
		}

		/// <summary>
		/// Reads the tiles. A tile that gives no background or foreground colour keeps the one of
		/// the tile before it.
		/// </summary>
		public void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug)
		{
			int bytesPerPixel = ((RfbSession) deserializer.Context).PixelFormat.BytesPerPixel;
			PixelColor background = null;
			PixelColor foreground = null;

			for (int tileY = 0; tileY < this.Height; tileY += TileSize)
			{
				for (int tileX = 0; tileX < this.Width; tileX += TileSize)
				{
					HextileTile tile = new HextileTile();
					tile.Area = new Rectangle(this.X + tileX, this.Y + tileY,
						Math.Min(TileSize, this.Width - tileX), Math.Min(TileSize, this.Height - tileY));
					this.tiles.Add(tile);

					byte subEncoding = 0;
					deserializer.Process8(MetaInfo.SUB_ENCODING, ref subEncoding);
					if ((subEncoding & RawTile) != 0)
					{
						tile.RawPixels = new byte[tile.Area.Width * tile.Area.Height * bytesPerPixel];
						RfbDeserializer.ReceiveAll(channel, tile.RawPixels);
						continue;
					}
					if ((subEncoding & BackgroundSpecified) != 0)
					{
						background = new PixelColor();
						deserializer.ProcessObject(MetaInfo.BACKGROUND, this, background);
					}
					if ((subEncoding & ForegroundSpecified) != 0)
					{
						foreground = new PixelColor();
						deserializer.ProcessObject(MetaInfo.FOREGROUND, this, foreground);
					}
					tile.Background = background;

					if ((subEncoding & AnySubRectangles) != 0)
					{
						this.subRectanglesAreColored = (subEncoding & SubRectanglesColored) != 0;
						deserializer.ProcessCollection(MetaInfo.SUB_RECTANGLES, this, tile.SubRectangles);
						if (!this.subRectanglesAreColored)
						{
							foreach (HextileSubRectangle subRectangle in tile.SubRectangles)
							{
								subRectangle.PixelColor = foreground;
							}
						}
					}
				}
			}
		}
		#endregion
		#region Nested class: HextileTile

		/// <summary>
		/// One tile as read: raw pixel values, or a background and sub-rectangles.
		/// </summary>
		private class HextileTile
		{
			public Rectangle Area;
			public byte[] RawPixels;
			public PixelColor Background;
			public List<HextileSubRectangle> SubRectangles = new List<HextileSubRectangle>();
		}
		#endregion
		#region Nested type meta information

		/// <summary>
		/// Provides specialized runtime type information, enabling the publication
		/// of serialization settings for the fields in the class.
		/// </summary>
		internal new class MetaInfo : DisplayRectangleUpdate.MetaInfo
		{
			public static readonly MetaFieldInfo
				SUB_ENCODING = new MetaFieldInfo(typeof (HextileRectangle), "subEncoding", FieldPurpose.NonSpecific);
			public static readonly ObjectFieldInfo
				BACKGROUND = new ObjectFieldInfo(typeof (HextileRectangle), "background"),
				FOREGROUND = new ObjectFieldInfo(typeof (HextileRectangle), "foreground");
			/// <summary>
			/// A tile's sub-rectangles follow a one byte count.
			/// </summary>
			public static readonly CollectionFieldInfo
				SUB_RECTANGLES = new CollectionFieldInfo(typeof (HextileRectangle), "subRectangles", new HextileSubRectangle(), 1);
		}
		#endregion
	}
}
