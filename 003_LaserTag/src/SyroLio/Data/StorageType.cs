/*
 * The config storages; ConfigHelper gives Local and Persistent the same persistent data folder.
 */
namespace SyroLio.Data
{
  public enum StorageType
  {
    Local,
    Persistent,
    Streaming,
    AssetsFolder
  }
}
