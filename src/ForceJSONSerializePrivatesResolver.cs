/*
 * A Json.NET contract resolver that builds a type's property list from all of its public and
 * non-public instance properties and fields, marking each one readable and writable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public class ForceJSONSerializePrivatesResolver: DefaultContractResolver {
    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) {
        var propertyInfos = type.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        var props = new List<JsonProperty>();
        foreach (var p in propertyInfos)
            props.Add(CreateProperty(p, memberSerialization));
        foreach (var p in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            props.Add(CreateProperty(p, memberSerialization));

        // Forcing both flags lets members whose accessors are not public take part in both
        // serialization and deserialization.
        props.ForEach(p => {
            p.Writable = true;
            p.Readable = true;
        });
        return props;
    }
}
