// Stand-in for the Unity engine's textures (Texture, Texture2D with pixels in memory and real PNG/JPEG encoding, RenderTexture, Sprite).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// Holds its pixels (row 0 at the bottom, as the engine does).
	public class Texture2D : Texture
	{
		Color32[] _pixels;
		int _w, _h;
		byte[] _loaded; // bytes given to LoadImage, kept until the pixels change
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Alloc(width, height);
		}

		void Alloc(int w, int h)
		{
			_w = Math.Max(w, 0); _h = Math.Max(h, 0);
			_pixels = new Color32[_w * _h];
			_loaded = null;
		}

		public override int width { get { return _w; } set { } }
		public override int height { get { return _h; } set { } }

		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge here, whatever the wrap mode,
		/// whereas Unity repeats them on a repeating texture; a texture with no pixels gives clear.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			if (_w == 0 || _h == 0) return Color.clear;
			return _pixels[Math.Clamp(y, 0, _h - 1) * _w + Math.Clamp(x, 0, _w - 1)];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= _w || y >= _h) return;
			_pixels[y * _w + x] = color;
			_loaded = null;
		}
		public Color[] GetPixels() { return GetPixels(0, 0, _w, _h); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > _w || y + blockHeight > _h)
				throw new ArgumentException("Texture rectangle is out of bounds");
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = _pixels[(y + j) * _w + x + i];
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, _w, _h, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
			_loaded = null;
		}
		/// <summary>
		/// Empty: Unity copies the changed pixels to the GPU here, but this stub keeps only the
		/// pixels in memory, so there is nothing to upload.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// New size; the pixels are cleared, as the engine does.
		public bool Resize(int width, int height) { Alloc(width, height); return true; }

		/// Copies pixels from the active render texture (or the screen, which holds nothing drawn) into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, rt != null ? rt.Pixel((int)source.x + i, (int)source.y + j) : new Color32(0, 0, 0, 255));
		}

		/// Takes the size from a PNG or JPEG header and keeps the bytes; the pixels are not decoded (left blank).
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ImageSize(data, out w, out h)) return false;
			Alloc(w, h);
			_loaded = data;
			return true;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = BE(d, 16); h = BE(d, 20);
				return w > 0 && h > 0;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			int p = 2;
			while (p + 9 < d.Length)
			{
				if (d[p] != 0xFF) { p++; continue; }
				byte m = d[p + 1];
				if (m == 0xFF) { p++; continue; }
				if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { p += 2; continue; }
				int len = (d[p + 2] << 8) | d[p + 3];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					h = (d[p + 5] << 8) | d[p + 6]; w = (d[p + 7] << 8) | d[p + 8];
					return w > 0 && h > 0;
				}
				p += 2 + len;
			}
			return false;
		}
		static int BE(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
		static bool IsPng(byte[] d) { return d != null && d.Length > 4 && d[0] == 0x89 && d[1] == 'P'; }
		static bool IsJpg(byte[] d) { return d != null && d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8; }

		/// PNG (8-bit RGBA) of the pixels.
		public byte[] EncodeToPNG()
		{
			// If LoadImage was given PNG bytes and no pixel has been set since, those bytes come
			// back unchanged, whereas Unity encodes the texture's current pixels.
			if (IsPng(_loaded)) return (byte[])_loaded.Clone();
			MemoryStream raw = new MemoryStream();
			for (int y = _h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < _w; x++) { Color32 c = _pixels[y * _w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBE(ihdr, 0, _w); PutBE(ihdr, 4, _h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void PutBE(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] b = new byte[8 + data.Length];
			PutBE(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			o.Write(b, 0, b.Length);
			byte[] c = new byte[4];
			PutBE(c, 0, (int)~crc);
			o.Write(c, 0, 4);
		}

		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		/// Baseline JPEG (YCbCr 4:4:4) of the pixels, with a flat quantizer from the quality and fixed-length Huffman codes.
		public byte[] EncodeToJPG(int quality)
		{
			// Likewise, JPEG bytes given to LoadImage come back as they were and the quality
			// argument is ignored, whereas Unity re-encodes the pixels.
			if (IsJpg(_loaded)) return (byte[])_loaded.Clone();
			int q = Math.Clamp((100 - Math.Clamp(quality, 1, 100)) / 4 + 1, 1, 255);
			MemoryStream o = new MemoryStream();
			Action<int[]> put = a => { foreach (int v in a) o.WriteByte((byte)v); };
			put(new[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 16, 'J', 'F', 'I', 'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
			int[] dqt = new int[5 + 64]; dqt[0] = 0xFF; dqt[1] = 0xDB; dqt[3] = 67;
			for (int i = 0; i < 64; i++) dqt[5 + i] = q;
			put(dqt);
			put(new[] { 0xFF, 0xC0, 0, 17, 8, _h >> 8, _h & 255, _w >> 8, _w & 255, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
			// DC table: categories 0..11, all 4-bit codes; AC table: the 162 run/size symbols, all 8-bit codes.
			int[] dht = new int[4 + 1 + 16 + 12]; dht[0] = 0xFF; dht[1] = 0xC4; dht[3] = dht.Length - 2; dht[4] = 0x00; dht[5 + 3] = 12;
			for (int i = 0; i < 12; i++) dht[21 + i] = i;
			put(dht);
			int[] acSyms = new int[162]; acSyms[0] = 0x00; acSyms[1] = 0xF0;
			for (int r = 0, n = 2; r < 16; r++) for (int s = 1; s <= 10; s++) acSyms[n++] = (r << 4) | s;
			int[] acCode = new int[256];
			for (int i = 0; i < 162; i++) acCode[acSyms[i]] = i;
			int[] dha = new int[4 + 1 + 16 + 162]; dha[0] = 0xFF; dha[1] = 0xC4; dha[2] = (dha.Length - 2) >> 8; dha[3] = (dha.Length - 2) & 255; dha[4] = 0x10; dha[5 + 7] = 162;
			Array.Copy(acSyms, 0, dha, 21, 162);
			put(dha);
			put(new[] { 0xFF, 0xDA, 0, 12, 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0 });
			int bitBuf = 0, bitCnt = 0;
			Action<int, int> bits = (v, n) =>
			{
				for (int i = n - 1; i >= 0; i--)
				{
					bitBuf = (bitBuf << 1) | ((v >> i) & 1);
					if (++bitCnt == 8) { o.WriteByte((byte)bitBuf); if (bitBuf == 0xFF) o.WriteByte(0); bitBuf = 0; bitCnt = 0; }
				}
			};
			Func<int, int> cat = v => { int a = Math.Abs(v), c = 0; while (a > 0) { c++; a >>= 1; } return c; };
			Action<int, int> val = (v, c) => bits(v >= 0 ? v : v + (1 << c) - 1, c);
			int[] zig = { 0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };
			double[,] cos = new double[8, 8];
			for (int k = 0; k < 8; k++) for (int n = 0; n < 8; n++) cos[k, n] = Math.Cos((2 * n + 1) * k * Math.PI / 16) * (k == 0 ? Math.Sqrt(0.125) : 0.5);
			int[] pred = new int[3];
			double[] blk = new double[64], tmp = new double[64];
			for (int by = 0; by < _h; by += 8)
				for (int bx = 0; bx < _w; bx += 8)
					for (int comp = 0; comp < 3; comp++)
					{
						for (int y = 0; y < 8; y++)
							for (int x = 0; x < 8; x++)
							{
								Color32 c = _pixels[(_h - 1 - Math.Min(by + y, _h - 1)) * _w + Math.Min(bx + x, _w - 1)];
								blk[y * 8 + x] = comp == 0 ? 0.299 * c.r + 0.587 * c.g + 0.114 * c.b - 128
									: comp == 1 ? -0.168736 * c.r - 0.331264 * c.g + 0.5 * c.b : 0.5 * c.r - 0.418688 * c.g - 0.081312 * c.b;
							}
						for (int y = 0; y < 8; y++) for (int k = 0; k < 8; k++) { double s = 0; for (int x = 0; x < 8; x++) s += blk[y * 8 + x] * cos[k, x]; tmp[y * 8 + k] = s; }
						for (int k = 0; k < 8; k++) for (int l = 0; l < 8; l++) { double s = 0; for (int y = 0; y < 8; y++) s += tmp[y * 8 + l] * cos[k, y]; blk[k * 8 + l] = s; }
						int dc = (int)Math.Round(blk[0] / q), diff = dc - pred[comp];
						pred[comp] = dc;
						int dcCat = cat(diff);
						bits(dcCat, 4); val(diff, dcCat);
						int run = 0;
						for (int i = 1; i < 64; i++)
						{
							int a = (int)Math.Round(blk[zig[i]] / q);
							a = Math.Clamp(a, -1023, 1023);
							if (a == 0) { run++; continue; }
							while (run > 15) { bits(acCode[0xF0], 8); run -= 16; }
							int c = cat(a);
							bits(acCode[(run << 4) | c], 8); val(a, c);
							run = 0;
						}
						if (run > 0) bits(acCode[0x00], 8);
					}
			if (bitCnt > 0) bits(0x7F, 8 - bitCnt);
			put(new[] { 0xFF, 0xD9 });
			return o.ToArray();
		}
	}

	/// Render target: no rendering, so it holds what a camera clears it to.
	public class RenderTexture : Texture
	{
		Color32[] _pixels;
		public static RenderTexture active { get; set; }
		public RenderTexture() { }
		/// <summary>
		/// The depth argument is ignored, whereas Unity uses it as the bit count of the depth
		/// buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		Color32[] Pixels { get { if (_pixels == null || _pixels.Length != Math.Max(width * height, 0)) _pixels = new Color32[Math.Max(width * height, 0)]; return _pixels; } }
		internal Color32 Pixel(int x, int y) { return x < 0 || y < 0 || x >= width || y >= height ? new Color32() : Pixels[y * width + x]; }
		internal void Clear(Color c) { Color32[] p = Pixels; for (int i = 0; i < p.Length; i++) p[i] = c; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}
}
