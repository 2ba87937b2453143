// Stand-in for the phone's camera and what shows it (textures, WebCamTexture, Renderer, Material, Camera): frames are the pixels of an image file.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public partial class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public partial class Texture2D : Texture
	{
		/// <summary>
		/// This stub gives width times height blank pixels, not the texture's contents as Unity
		/// does.
		/// </summary>
		public Color32[] GetPixels32() { return new Color32[width * height]; }
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public partial class WebCamTexture : Texture
	{
		// The image file the camera sees: set by the console, else by the setting; none gives a grey frame.
		const string kSetting = "LASERTAG_CAMERA";
		internal static volatile string ImagePath;

		static string _loadedPath;
		static DateTime _loadedTime;
		static Color32[] _loaded;
		static int _loadedWidth, _loadedHeight;

		readonly int _requestedWidth, _requestedHeight;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			_requestedWidth = requestedWidth;
			_requestedHeight = requestedHeight;
		}

		public static WebCamDevice[] devices
		{
			// This stub always lists one back-facing camera; Unity lists the device's actual
			// cameras.
			get { return new[] { new WebCamDevice { name = "Camera 0", isFrontFacing = false } }; }
		}

		public string deviceName { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// This stub is true on every frame while playing, while Unity's is true only on frames
		/// that brought a new camera image.
		/// </summary>
		public bool didUpdateThisFrame { get { return isPlaying; } }
		/// <summary>
		/// This stub is fixed at 0; Unity reports the rotation the device's camera image needs.
		/// </summary>
		public int videoRotationAngle { get { return 0; } }

		public void Play()
		{
			isPlaying = true;
			Frame();
		}

		public void Stop() { isPlaying = false; }

		// Rows bottom-up, like the engine.
		public Color32[] GetPixels32() { return (Color32[])Frame().Clone(); }

		Color32[] Frame()
		{
			var path = ImagePath ?? Environment.GetEnvironmentVariable(kSetting);
			var time = path != null && File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
			if (path != _loadedPath || time != _loadedTime || _loaded == null)
			{
				_loadedPath = path;
				_loadedTime = time;
				try
				{
					if (time == DateTime.MinValue) Grey(_requestedWidth, _requestedHeight);
					else Load(path, _requestedWidth, _requestedHeight);
				}
				catch (ArgumentException)
				{
					Debug.LogWarning("camera: not an image: " + path);
					Grey(_requestedWidth, _requestedHeight);
				}
			}
			width = _loadedWidth;
			height = _loadedHeight;
			return _loaded;
		}

		static void Grey(int w, int h)
		{
			_loaded = new Color32[w * h];
			for (var i = 0; i < _loaded.Length; i++) _loaded[i] = new Color32(128, 128, 128, 255);
			_loadedWidth = w;
			_loadedHeight = h;
		}

		// Like a real camera, the frame keeps its size: the image is fitted into it, centred on white.
		static void Load(string path, int w, int h)
		{
			using (var file = new Bitmap(path))
			using (var image = new Bitmap(w, h))
			{
				using (var g = System.Drawing.Graphics.FromImage(image))
				{
					var scale = Math.Min((float)w / file.Width, (float)h / file.Height);
					g.Clear(System.Drawing.Color.White);
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					g.DrawImage(file, (w - file.Width * scale) / 2, (h - file.Height * scale) / 2, file.Width * scale, file.Height * scale);
				}
				var data = image.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				var bytes = new byte[data.Stride * h];
				Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
				image.UnlockBits(data);
				var pixels = new Color32[w * h];
				for (var y = 0; y < h; y++)
					for (var x = 0; x < w; x++)
					{
						var i = (h - 1 - y) * data.Stride + x * 4;
						pixels[y * w + x] = new Color32(bytes[i + 2], bytes[i + 1], bytes[i], bytes[i + 3]);
					}
				_loaded = pixels;
				_loadedWidth = w;
				_loadedHeight = h;
			}
		}
	}

	public partial class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public partial class Renderer : Component
	{
		Material _material;

		public bool enabled { get; set; } = true;
		public Material material { get { return _material ?? (_material = new Material()); } }
	}

	public partial class Camera : Behaviour { }

	public enum UserAuthorization { WebCam = 1 }

	public static partial class Application
	{
		// The phone's user has granted the camera.
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
		public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
	}
}
