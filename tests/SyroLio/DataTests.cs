/*
 * Tests for Config loading and saving across storage types, for the JSON and XML serialization
 * policies, and for JSON member naming. The constructor points Application at a fresh folder under
 * the system temp path, and Dispose restores the previous paths and deletes that folder, so files
 * from one test do not meet another. The two config classes give their readonly fields defaults,
 * and the tests check that loading a file still overwrites those fields while fields missing from
 * the file keep their defaults.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;
using Xunit;

namespace Tests.SyroLio
{
    public sealed class JsonTestConfig : Config<JsonTestConfig, JSonSerializationPolicy>
    {
        public readonly string Address = "default";
        public readonly int Port = 1;
        public SerializableList<int> Values;
        public SerializableDictionary<string, string> Map;

        /// <summary>
        /// Private, so instances come only from Load; the base gets the file name used for loading
        /// and saving.
        /// </summary>
        JsonTestConfig() : base("json-test") { }
    }

    public sealed class XmlTestConfig : Config<XmlTestConfig, XmlSerializationPolicy>
    {
        public readonly string Endpoint;

        XmlTestConfig() : base("xml-test") { Endpoint = "https://default.example"; }
    }

    public sealed class NamedMembers
    {
        /// <summary>
        /// Serialized under "hostCount" rather than the field name.
        /// </summary>
        [JsonProperty("hostCount")]
        public int HostCount;
        /// <summary>
        /// Left out of JSON output and left untouched on read, as the last test expects.
        /// </summary>
        [XmlIgnore]
        public string Hidden = "hidden";
        public string Plain;
    }

    [Collection("PlayerLoop")]
    public sealed class DataTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives each one its own folder, so runs do not collide.
        /// </summary>
        readonly string _root = Path.Combine(Path.GetTempPath(), "syrolio-data-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the old paths
        /// before Configure replaces them and Dispose can put them back.
        /// </summary>
        readonly string _dataPath = Application.dataPath, _persistentPath = Application.persistentDataPath;

        public DataTests()
        {
            Application.Configure(Path.Combine(_root, "Assets"), Path.Combine(_root, "Persistent"));
        }

        public void Dispose()
        {
            Application.Configure(_dataPath, _persistentPath);
            if (Directory.Exists(_root)) Directory.Delete(_root, true);
        }

        [Theory]
        [InlineData(StorageType.Local)]
        [InlineData(StorageType.Persistent)]
        [InlineData(StorageType.Streaming)]
        [InlineData(StorageType.AssetsFolder)]
        public void ConfigIsSavedAndLoadedInEachStorageWithReadOnlyFields(StorageType storage)
        {
            // Nothing exists yet, so Load must throw an IOException rather than return defaults.
            Assert.False(JsonTestConfig.IsExists(storage, "json-test"));
            Assert.ThrowsAny<IOException>(() => JsonTestConfig.Load(storage, "json-test"));

            // Each storage has its own folder; the hand-written file has no Port, so the loaded
            // Port keeps its default of 1.
            var folder = JsonTestConfig.GetPath(storage);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "json-test.json"),
                "{\"Address\":\"127.0.0.1\",\"Values\":[1,2],\"Map\":{\"a\":\"b\"}}");

            var config = JsonTestConfig.Load(storage, "json-test");
            Assert.Equal("127.0.0.1", config.Address);
            Assert.Equal(1, config.Port);

            // Deleting the hand-written file first shows that Save itself writes it back.
            File.Delete(Path.Combine(folder, "json-test.json"));
            config.Save(storage);
            Assert.True(JsonTestConfig.IsExists(storage, "json-test"));

            var loaded = JsonTestConfig.Load(storage, "json-test");
            Assert.Equal("127.0.0.1", loaded.Address);
            Assert.Equal(new[] { 1, 2 }, loaded.Values);
            Assert.Equal("b", loaded.Map["a"]);
        }

        [Fact]
        public void LocalAndPersistentStorageAreTheDevicesOwnFolder()
        {
            // Loads from a stream, so no file is needed; the Local save then shows up under
            // Persistent, so both name one folder.
            JsonTestConfig.Load(StorageType.Streaming, "json-test", new MemoryStream(new byte[] { (byte)'{', (byte)'}' })).Save(StorageType.Local);
            Assert.True(JsonTestConfig.IsExists(StorageType.Persistent, "json-test"));
        }

        [Fact]
        public void XmlConfigSetsReadOnlyFieldsFromItsFile()
        {
            // AssetsFolder storage reads straight from Application.dataPath, so the file is
            // written there.
            Directory.CreateDirectory(Application.dataPath);
            File.WriteAllText(Path.Combine(Application.dataPath, "xml-test.xml"),
                "<XmlTestConfig><Endpoint>http://127.0.0.1:8080/api</Endpoint></XmlTestConfig>");

            var config = XmlTestConfig.Load(StorageType.AssetsFolder, "xml-test");
            Assert.Equal("http://127.0.0.1:8080/api", config.Endpoint);

            // Saving and reloading from Persistent keeps the value read from the assets file.
            config.Save(StorageType.Persistent);
            Assert.Equal("http://127.0.0.1:8080/api", XmlTestConfig.Load(StorageType.Persistent, "xml-test").Endpoint);
        }

        [Fact]
        public void JsonUsesPropertyNamesAndLeavesIgnoredMembersOut()
        {
            var json = JSonSerializer.Serialize(new NamedMembers { HostCount = 3, Hidden = "secret", Plain = "p" });

            // The expected text has a space after the colon, so output is spaced, not compact.
            Assert.Contains("\"hostCount\": 3", json);
            Assert.DoesNotContain("Hidden", json);
            Assert.DoesNotContain("secret", json);

            // The input gives Hidden a value, but the ignored field keeps its initializer value.
            var read = JSonSerializer.Deserialize<NamedMembers>("{\"hostCount\":5,\"Hidden\":\"x\",\"Plain\":\"q\"}");
            Assert.Equal(5, read.HostCount);
            Assert.Equal("hidden", read.Hidden);
            Assert.Equal("q", read.Plain);
        }
    }
}
