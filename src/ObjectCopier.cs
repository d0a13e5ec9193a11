/*
 * Deep-copies an object by serializing it to JSON and back with Json.NET; a null source returns
 * default(T).
 */
using System;
using Newtonsoft.Json;

public static class ObjectCopier
{
    public static T CloneJson<T>(this T source)
    {
        if (Object.ReferenceEquals(source, null)) {
            return default(T);
        }
        // Replace makes deserialization build new collections instead of adding to the ones a
        // constructor already filled, so the copy does not get duplicate items.
        JsonSerializerSettings deserializeSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source), deserializeSettings);
    }
}
