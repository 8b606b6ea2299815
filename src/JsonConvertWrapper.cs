/*
 * Deserializes JSON with Newtonsoft.Json using one shared settings object, built on first use,
 * with ForceJSONSerializePrivatesResolver as the contract resolver.
 */
using Newtonsoft.Json;

public static class JsonConvertWrapper
{
    private static JsonSerializerSettings jsonSetting = null;
    public static T DeserializeObject<T>(string jsonText)
    {
        if (jsonSetting == null)
        {
            // NullValueHandling.Ignore leaves the target member as it is when the JSON value is
            // null.
            jsonSetting = new JsonSerializerSettings()
            {
                ContractResolver = new ForceJSONSerializePrivatesResolver(),
                NullValueHandling = NullValueHandling.Ignore,
            };
        }

        return JsonConvert.DeserializeObject<T>(jsonText, jsonSetting);
    }
}
