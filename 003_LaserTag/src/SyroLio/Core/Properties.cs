/*
 * Key=value text file store. Lines are loaded into a dictionary when the object is constructed,
 * read and written through get and set, and written back with Save.
 */
using System.Collections.Generic;
using System.IO;

namespace SyroLio.Core
{
  public class Properties
  {
    #region Fields

    private Dictionary<string, string> list;

    #endregion

    public Properties(string file)
    {
      reload(file);
    }

    public string filename { get; private set; }

    public string get(string field, string defValue)
    {
      // A missing key gives defValue. A stored empty string is returned as it is.
      return (get(field) == null) ? defValue : get(field);
    }

    public string get(string field)
    {
      return (list.ContainsKey(field)) ? list[field] : null;
    }

    public void set(string field, object value)
    {
      // Values are stored as value.ToString(), and an existing key is overwritten.
      if (!list.ContainsKey(field))
        list.Add(field, value.ToString());
      else
        list[field] = value.ToString();
    }

    public void Save()
    {
      Save(filename);
    }

    public void Save(string filename)
    {
      this.filename = filename;

      // StreamWriter overwrites the file. Entries with empty values are not written.
      if (!File.Exists(filename))
        File.Create(filename).Dispose();

      var file = new StreamWriter(filename);

      foreach (var prop in list.Keys)
        if (!string.IsNullOrEmpty(list[prop]))
          file.WriteLine(prop + "=" + list[prop]);

      file.Close();
    }

    public void reload()
    {
      reload(filename);
    }

    public void reload(string filename)
    {
      this.filename = filename;
      list = new Dictionary<string, string>();

      // If the file is missing, an empty one is created and the dictionary stays empty.
      if (File.Exists(filename))
        loadFromFile(filename);
      else
        File.Create(filename).Dispose();
    }

    private void loadFromFile(string file)
    {
      foreach (var rawLine in File.ReadAllLines(file)) {
        if (string.IsNullOrEmpty(rawLine)) {
          continue;
        }
        // Lines that start with ;, # or ' are comments, and lines without = are skipped. The split
        // is at the first =, so a value may itself contain =.
        if (!rawLine.StartsWith(";") && !rawLine.StartsWith("#") && !rawLine.StartsWith("'") && rawLine.Contains("=")) {
          int index = rawLine.IndexOf('=');
          string key = rawLine.Substring(0, index).Trim();
          string value = rawLine.Substring(index + 1).Trim();

          // Surrounding quotes are removed: a line reading key = "abc" stores abc.
          if (value.StartsWith("\"") && value.EndsWith("\"") || value.StartsWith("'") && value.EndsWith("'"))
            value = value.Substring(1, value.Length - 2);
          try
          {
            // For a duplicate key Add throws, so the first occurrence in the file is kept.
            list.Add(key, value);
          } catch { }
        }
      }
    }
  }
}
