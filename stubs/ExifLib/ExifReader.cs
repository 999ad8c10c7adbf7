// Stand-in for ExifLib's JPEG reader: finds the EXIF block of a JPEG and reads its orientation tag.
using System.Text;

namespace ExifLib
{
	public class JpegInfo
	{
		/// <summary>EXIF orientation 1–8; 0 when the file has none.</summary>
		public int Orientation;
	}

	public static class ExifReader
	{
		private const ushort TagOrientation = 0x0112;

		/// <summary>Walks the JPEG markers up to the APP1 "Exif" segment and reads IFD0's orientation.</summary>
		public static JpegInfo ReadJpeg(byte[] data, string name)
		{
			JpegInfo info = new JpegInfo();
			if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return info;
			int pos = 2;
			while (pos + 4 <= data.Length && data[pos] == 0xFF)
			{
				byte marker = data[pos + 1];
				if (marker == 0xD9 || marker == 0xDA) break;
				int length = ExifIO.ReadUShort(data, pos + 2, false);
				int start = pos + 4;
				if (marker == 0xE1 && start + 14 <= data.Length && Encoding.ASCII.GetString(data, start, 4) == "Exif")
				{
					ReadTiff(data, start + 6, info);
					break;
				}
				pos += 2 + length;
			}
			return info;
		}

		private static void ReadTiff(byte[] data, int tiff, JpegInfo info)
		{
			bool little = data[tiff] == (byte)'I';
			int ifd = tiff + (int)ExifIO.ReadUInt(data, tiff + 4, little);
			if (ifd + 2 > data.Length) return;
			int count = ExifIO.ReadUShort(data, ifd, little);
			for (int i = 0; i < count; i++)
			{
				int entry = ifd + 2 + i * 12;
				if (entry + 12 > data.Length) return;
				if (ExifIO.ReadUShort(data, entry, little) == TagOrientation)
				{
					info.Orientation = ExifIO.ReadUShort(data, entry + 8, little);
					return;
				}
			}
		}
	}
}
