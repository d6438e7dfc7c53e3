// Stands in for the Unity engine: Resources, TextAsset, Texture/Texture2D (sizes, pixels, PNG out), and
// WWW/WWWForm (file:// reads only; every other address gives an error).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Load finds what the host registered under the path (HostRegister), else a TextAsset read from
	/// data/Resources/&lt;path&gt;.* (any extension). Registrations are dropped by Engine.Reset.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, TextAsset> s_Files = new Dictionary<string, TextAsset>();

		public static void HostRegister(string path, Object obj) { s_Registered[path] = obj; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			Object obj;
			if (s_Registered.TryGetValue(path, out obj) && obj && type.IsInstanceOfType(obj)) return obj;
			// Only text assets are read from disk in this stub, whatever the file holds; Unity
			// also loads textures, audio, prefabs and other asset types from Resources folders.
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			TextAsset text;
			if (s_Files.TryGetValue(path, out text)) return text;
			string full = Path.Combine(Application.DataDir, "Resources", path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, name + ".*"))
			{
				if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(f) != name) continue;
				text = new TextAsset(File.ReadAllBytes(f));
				text.name = name;
				s_Files[path] = text;
				return text;
			}
			return null;
		}

		/// <summary>
		/// Nothing is unloaded in this stub and the operation is just a new object, unlike Unity,
		/// which frees unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void HostReset()
		{
			s_Registered.Clear();
			s_Files.Clear();
		}
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return WWW.DecodeText(m_Bytes); } }
		public override string ToString() { return text; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>Pixels are kept only once asked for; LoadImage reads the size from a PNG or JPEG header.</summary>
	public class Texture2D : Texture
	{
		int m_Width, m_Height;
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored in this stub; Unity uses them for the
		/// texture's storage and its mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
		}

		public override int width { get { return m_Width; } set { } }
		public override int height { get { return m_Height; } set { } }

		Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]); } }

		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_Width * m_Height) throw new ArgumentException("SetPixels: the array is not the texture's size.");
			m_Pixels = (Color[])colors.Clone();
		}
		/// <summary>There is no screen: the area read becomes opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color[] px = Pixels;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx >= 0 && ty >= 0 && tx < m_Width && ty < m_Height) px[ty * m_Width + tx] = Color.black;
				}
		}
		/// <summary>
		/// Nothing is uploaded in this stub, unlike Unity, where Apply sends pixel changes to the
		/// GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>Takes the size of the PNG or JPEG image; false (size kept) when the data is neither.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !(PngSize(data, out w, out h) || JpegSize(data, out w, out h))) return false;
			m_Width = w;
			m_Height = h;
			// The image's pixels are not decoded in this stub, unlike Unity's LoadImage. After
			// this, GetPixels gives every pixel as the zero Color.
			m_Pixels = null;
			return true;
		}

		static bool PngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
			w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return true;
		}

		static bool JpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF) { i++; continue; }
				byte marker = d[i + 1];
				if (marker == 0xFF) { i++; continue; }
				int len = (d[i + 2] << 8) | d[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}

		/// <summary>A valid RGBA PNG of the texture's size and pixels (row 0 of the texture is the bottom).</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + m_Width * 4];
				for (int y = m_Height - 1; y >= 0; y--)
				{
					for (int x = 0; x < m_Width; x++)
					{
						Color c = m_Pixels != null ? m_Pixels[y * m_Width + x] : default(Color);
						row[1 + x * 4] = ToByte(c.r);
						row[2 + x * 4] = ToByte(c.g);
						row[3 + x * 4] = ToByte(c.b);
						row[4 + x * 4] = ToByte(c.a);
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt(ihdr, 0, m_Width);
			WriteInt(ihdr, 4, m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			byte[] tail = new byte[4];
			WriteInt(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	/// <summary>Done at once: a file:// address is read from disk; any other address gives an error.</summary>
	public class WWW
	{
		readonly byte[] m_Bytes = new byte[0];

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			// The post data is ignored in this stub; Unity sends it as the body of a POST request.
			if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path;
				try { path = new Uri(url).LocalPath; }
				catch (UriFormatException) { path = url.Substring(5).TrimStart('/'); path = "/" + path; }
				if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			else error = "Cannot connect to destination host (no network in the stand-in): " + url;
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		/// <summary>Null on success.</summary>
		public string error { get; private set; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return DecodeText(m_Bytes); } }
		/// <summary>A new texture each time, sized from the image data.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(m_Bytes);
				return t;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) { if (tex != null) tex.LoadImage(m_Bytes); }

		internal static string DecodeText(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, byte[]>> m_Files = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		/// <summary>
		/// The file name and MIME type are dropped in this stub; Unity uses them to write the
		/// part's headers in a multipart form.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { m_Files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0])); }

		/// <summary>The text fields, url-encoded (the binary parts are not sent anywhere).</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
					sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
