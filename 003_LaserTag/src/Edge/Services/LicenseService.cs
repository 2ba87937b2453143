/*
 * Works with license data. A key read from a prefab at type initialization is used to AES-encrypt
 * and decrypt JSON license records. License keys are converted between hyphenated and compact
 * forms, and the device MAC address is read through Android calls and cached.
 */
using LaserTag.Actor.Domain;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using SyroLio.Utils;
using UnityEngine;

namespace Edge.Services
{
    internal sealed class LicenseKey : MGComponent
    {
       [SerializeField] internal string Key;
    }

    public static class LicenseService
    {
        internal static readonly string _key;
        private static string _macAddress;

        static LicenseService()
        {
            _key    = PrefabFactory.CreateInstance<LicenseKey>().Key;
        }
        
        public static AppLicenseData DecryptLicenseData(string data)
        {
            var result = JSonSerializer.Deserialize<AppLicenseData>(CryptUtils.DecryptStringAES(data, _key));

            // A null deserialization result becomes an empty record, so callers always get an
            // object.
            if (result == null)
            {
                result = new AppLicenseData();
            }

            return result;
        }

        public static string EncryptLicenseData(AppLicenseData data)
        {
            // Stamps the save time on the caller's own object before serializing it, so the object
            // is changed as a side effect.
            data.LastSavedTime = System.DateTime.Now;

            var json = JSonSerializer.Serialize(data);
            return CryptUtils.EncryptStringAES(json, _key);
        }

        public static string DecodeLicenseInfo(string key)
        {
            // Hyphens are inserted in ascending order, so each index already counts the hyphens
            // added before it; 32 characters become groups of 8, 4, 4, 4 and 12.
            int[] indexes = { 8, 13, 18, 23 };

            foreach (var index in indexes)
            {
                if (index < key.Length)
                {
                    key = key.Insert(index, "-");
                }
            }
            return key;
        }

        public static string EncodeLicenseInfo(LicenseInfo license)
        {
            return license.Key.Replace("-", string.Empty);
        }

        public static string GetMacAddress()
        {
            if (!string.IsNullOrEmpty(_macAddress))
            {
                return _macAddress;
            }

            // If the Android calls return null or empty, the cache stays unset and the next call
            // queries again.
            _macAddress = string.Empty;

            // The path runs from the current activity to the wifi service to its connection info;
            // these calls need an Android runtime.
            var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using (var cont = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                var wm = cont.Call<AndroidJavaObject>("getSystemService", "wifi");
                var info = wm.Call<AndroidJavaObject>("getConnectionInfo");

                _macAddress = info.Call<string>("getMacAddress");
            }

            return _macAddress;
        }
    }
}
