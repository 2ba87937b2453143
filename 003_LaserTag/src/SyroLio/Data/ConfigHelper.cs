using UnityEngine;

namespace SyroLio.Data
{
  public static class ConfigHelper
  {
    /// <summary>
    ///   The folder of a storage. Local is the device's own storage: the persistent data folder.
    /// </summary>
    public static string GetPath(StorageType storage)
    {
      switch (storage) {
        case StorageType.Streaming:
          return Application.streamingAssetsPath;
        case StorageType.AssetsFolder:
          return Application.dataPath;
        default:
          return Application.persistentDataPath;
      }
    }
  }
}
