// Stand-in for the engine's Resources, TextAsset and WWW: files of the data folder and file:// URLs.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// A TextAsset from <data>/Resources/<path>.<any extension>; other assets are missing art.
		public static Object Load(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			var full = Path.Combine(Path.Combine(Application.dataPath, "Resources"), path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
			return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}
	}

	public partial class TextAsset : Object
	{
		readonly byte[] _bytes;
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes { get { return _bytes; } }
		public string text { get { return new StreamReader(new MemoryStream(_bytes), Encoding.UTF8).ReadToEnd(); } }
	}

	// Reads file:// URLs (and plain paths) at once; a missing file gives empty bytes and an error.
	public partial class WWW : CustomYieldInstruction
	{
		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
				else if (!url.Contains("://")) bytes = File.ReadAllBytes(url);
				else error = "Unsupported URL " + url;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			if (bytes == null) bytes = new byte[0];
		}

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public override bool keepWaiting { get { return false; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}
