/*
 * Tests two utilities: AES string encryption in CryptUtils and the Properties key-value file
 * reader. The crypt test checks a round trip, that the same text encrypts differently on each
 * call, that an empty cipher decrypts to null, and that another key does not give the text back.
 * The properties test writes a temp file and deletes it in finally, whatever the assertions do.
 */
using System.IO;
using System.Security.Cryptography;
using SyroLio.Core;
using SyroLio.Utils;
using Xunit;

namespace Tests.SyroLio
{
    public sealed class UtilsTests
    {
        [Fact]
        public void LicenceDataSurvivesTheAesRoundTripWithTheKeyThePrefabHolds()
        {
            const string data = "{\"License\":{\"Key\":\"ABCD-1234\"}}";
            // A blank placeholder of the LicenseKey prefab holds no key.
            var cipher = CryptUtils.EncryptStringAES(data, null);

            Assert.DoesNotContain("ABCD", cipher);
            // Encryption is not deterministic: the same text and key give a different cipher on
            // each call.
            Assert.NotEqual(cipher, CryptUtils.EncryptStringAES(data, null));
            Assert.Equal(data, CryptUtils.DecryptStringAES(cipher, null));
            Assert.Null(CryptUtils.DecryptStringAES(string.Empty, null));
            string other;
            // A wrong key may either throw or return other text; both count as not matching.
            try { other = CryptUtils.DecryptStringAES(cipher, "other key"); } catch (CryptographicException) { other = null; }
            Assert.NotEqual(data, other);
        }

        [Fact]
        public void PropertiesReadQuotedValuesAndSkipComments()
        {
            var file = Path.GetTempFileName();
            // Lines starting with #, ; or ' are comments; values may be wrapped in double or
            // single quotes and are trimmed; a line without = gives no entry.
            File.WriteAllLines(file, new[] {
                "# build.number=1",
                "; build.date=never",
                "' version.prefix=0",
                "build.number = \"42\"",
                "build.date='2026-12-18'",
                "version.prefix = 1.2 ",
                "no value line",
            });
            try {
                var properties = new Properties(file);
                Assert.Equal("42", properties.get("build.number"));
                Assert.Equal("2026-12-18", properties.get("build.date"));
                Assert.Equal("1.2", properties.get("version.prefix"));
                Assert.Null(properties.get("no value line"));
                // The two-argument get returns its default when the key is missing, as for this
                // commented-out key.
                Assert.Equal("none", properties.get("# build.number", "none"));
            } finally {
                File.Delete(file);
            }
        }
    }
}
