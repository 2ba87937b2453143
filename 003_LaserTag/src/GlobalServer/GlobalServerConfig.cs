/*
 * Lazily loaded singleton config that holds the global server endpoint. It is read from the assets
 * folder under FILE_NAME.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace LaserTag.GlobalServer
{
  public sealed class GlobalServerConfig : SyroLio.Data.Config<GlobalServerConfig, XmlSerializationPolicy>
  {
    public const string FILE_NAME = "global-server-config";

    private static GlobalServerConfig _instance;

    public static GlobalServerConfig Instance
    {
      get
      {
        // On the first access, a failed load falls back to a default instance. The code then tries
        // to save that instance, and a failed save is ignored, so Instance is never null.
        if (_instance == null) {
          try {
            _instance = Load(StorageType.AssetsFolder, FILE_NAME);
          } catch {
            _instance = new GlobalServerConfig();
            try {
              _instance.Save(StorageType.AssetsFolder);
            } catch {
                // ignored
              }
          }
        }
        return _instance;
      }
    }

    public readonly string ServicesEndpoint;

    private GlobalServerConfig() : base(FILE_NAME)
    {
	    // Set in the private constructor, so a freshly created default instance gets this
	    // endpoint.
	    ServicesEndpoint = "https://global-server.example/api.wo";
    }
  }
}
