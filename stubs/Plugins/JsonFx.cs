// Stands in for JsonFx (JsonFx.Json.JsonWriter.Serialize), handing on to LitJson.
namespace JsonFx.Json
{
    public static class JsonWriter
    {
        public static string Serialize(object value) => LitJson.JsonMapper.ToJson(value);
    }
}
