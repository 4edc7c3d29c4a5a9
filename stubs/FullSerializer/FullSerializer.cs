// Stand-in for the FullSerializer JSON library (own code, not FullSerializer's): parsing and reading handed to Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>Parsed JSON.</summary>
    public class fsData
    {
        internal readonly JToken token;

        internal fsData(JToken token)
        {
            this.token = token;
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }

    /// <summary>Whether an operation worked.</summary>
    public struct fsResult
    {
        private readonly string error;

        internal fsResult(string error)
        {
            this.error = error;
        }

        public bool Succeeded { get { return error == null; } }

        public bool Failed { get { return error != null; } }

        public override string ToString()
        {
            return error ?? "Succeeded";
        }
    }

    public static class fsJsonParser
    {
        /// <summary>Throws on malformed JSON.</summary>
        public static fsData Parse(string input)
        {
            return new fsData(JToken.Parse(input));
        }
    }

    /// <summary>Reads public fields and properties; enums (also as dictionary keys) by name.</summary>
    public class fsSerializer
    {
        private readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        /// <summary>Fills instance (made new when null) from data.</summary>
        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            try
            {
                if (instance != null && !typeof(T).IsValueType && data.token is JObject)
                {
                    using (JsonReader reader = data.token.CreateReader()) json.Populate(reader, instance);
                }
                else
                {
                    instance = data.token.ToObject<T>(json);
                }
                return new fsResult(null);
            }
            catch (Exception e)
            {
                return new fsResult(e.Message);
            }
        }
    }
}
