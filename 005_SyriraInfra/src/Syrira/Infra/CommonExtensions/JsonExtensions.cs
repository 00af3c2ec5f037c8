using Newtonsoft.Json;

namespace Syrira.Infra.CommonExtensions
{
    public static class JsonExtensions
    {
        public static string JsonSerialize(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// The object the JSON holds; an empty or malformed text gives the type's default, since
        /// callers keep their own fallback for a setting that was never written.
        /// </summary>
        public static T JsonDeserialize<T>(this string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
