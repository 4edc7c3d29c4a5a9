using FullSerializer;
using UnityEngine;

namespace DalnoRa.Core
{
    /// <summary>
    /// Reads the JSON files under Resources.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Deserializes the Resources text file at path (no extension) into a T.
        /// </summary>
        public static T LoadJsonFile<T>(fsSerializer serializer, string path)
        {
            var asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                Debug.LogError("File not found: " + path);
                return default(T);
            }
            fsData data = fsJsonParser.Parse(asset.text);
            T result = default(T);
            fsResult status = serializer.TryDeserialize(data, ref result);
            if (status.Failed)
                Debug.LogError("Cannot read " + path);
            return result;
        }

        /// <summary>
        /// True when Resources holds a text file at path.
        /// </summary>
        public static bool FileExists(string path)
        {
            return Resources.Load<TextAsset>(path) != null;
        }
    }
}
