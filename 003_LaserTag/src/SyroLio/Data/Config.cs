/*
 * Saves a settings object as text in the policy's format, to a file named after it in a storage
 * folder. Loading creates a blank instance and fills it from that text. The policy is one shared
 * instance per settings type and also supplies the file extension.
 */
using System;
using System.IO;
using SyroLio.Core;
using SyroLio.Data.Serialization;

namespace SyroLio.Data
{
  /// <summary>
  ///   A settings object saved in a file named after it in a storage, in the policy's format.
  /// </summary>
  public abstract class Config<T, TPolicy> : Observable
    where T : Config<T, TPolicy>
    where TPolicy : ISerializationPolicy, new()
  {
    /// <summary>
    /// One policy per closed settings type, shared by all of that type's loads and saves.
    /// </summary>
    private static readonly TPolicy Policy = new TPolicy();

    private readonly string _fileName;

    protected Config(string fileName)
    {
      _fileName = fileName;
    }

    public static string GetPath(StorageType storage)
    {
      return ConfigHelper.GetPath(storage);
    }

    public static bool IsExists(StorageType storage, string name)
    {
      return File.Exists(GetFilePath(storage, name));
    }

    public static T Load(StorageType storage, string name)
    {
      using (var stream = File.OpenRead(GetFilePath(storage, name))) {
        return Load(storage, name, stream);
      }
    }

    public static T Load(StorageType storage, string name, Stream stream)
    {
      // Needs a parameterless constructor on T; with true, a non-public one is accepted.
      var result = (T)Activator.CreateInstance(typeof(T), true);
      using (var reader = new StreamReader(stream)) {
        Policy.Populate(reader.ReadToEnd(), result);
      }
      return result;
    }

    public void Save(StorageType storage)
    {
      // Creates the folder first because WriteAllText fails when it is missing; an existing folder
      // is left as is.
      Directory.CreateDirectory(GetPath(storage));
      File.WriteAllText(GetFilePath(storage, _fileName), Policy.Serialize(this));
    }

    private static string GetFilePath(StorageType storage, string name)
    {
      // For example, name "audio" with the JSON policy in Local storage gives
      // persistentDataPath/audio.json.
      return Path.Combine(GetPath(storage), name + Policy.Extension);
    }
  }
}
