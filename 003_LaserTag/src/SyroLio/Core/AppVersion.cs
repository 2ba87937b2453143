using System.IO;

using UnityEngine;

namespace SyroLio.Core
{
	public class AppVersion : Properties
	{
		#region Public Methods and Operators

		/// <summary>
		///   Gets the build number.
		/// </summary>
		public int BuildNumber
		{
			get
			{
				string text = get(BUILD_NUMBER, "0");
				int buildNumber = 0;
				int.TryParse(text, out buildNumber);
				return buildNumber;
			}
		}

		/// <summary>
		///   Gets the version prefix only, exclude dependent build number.
		/// </summary>
		private string VersionPrefix
		{
			get
			{
				return get(VERSION_PREFIX, "0");
			}
		}

		/// <summary>
		///   Gets the version number.
		/// </summary>
		public string VersionNumber
		{
			get
			{
				return string.Format("{0}.{1}", VersionPrefix, BuildNumber);
			}
		}

		/// <summary>
		///   Gets the build date as string.
		/// </summary>
		public string BuildDate
		{
			get
			{
				return get(BUILD_DATE, "Unknown");
			}
		}

		#endregion

		#region Constructors

		public AppVersion() : base(FilePath)
		{
		}

		#endregion

		#region Fields

		/// <summary>
		///   The file name of version.
		/// </summary>
		private static readonly string FILE_NAME = "AppVersion.txt";

		/// <summary>
		///   The build number (build.number)
		/// </summary>
		protected static readonly string BUILD_NUMBER = "build.number";

		/// <summary>
		///   The build date (build.date)
		/// </summary>
		protected static readonly string BUILD_DATE = "build.date";

		/// <summary>
		///   The version prefix (version.prefix)
		/// </summary>
		protected static readonly string VERSION_PREFIX = "version.prefix";

		#endregion

		static AppVersion()
		{
			FilePath = BuildStandaloneTargetFilePath(Application.dataPath);
		}

		private static string BuildStandaloneTargetFilePath(string dataPath)
		{
			string resourcesPath = Path.Combine(dataPath, "Resources");
			return Path.Combine(resourcesPath, FILE_NAME);
		}

		public static string FilePath { get; private set; }
	}
}
