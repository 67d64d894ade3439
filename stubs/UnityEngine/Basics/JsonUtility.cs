// Stand-in for Unity's JsonUtility (UnityEngine): public instance fields only, through System.Text.Json. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Compact = MakeOptions();

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            // This writes whatever System.Text.Json makes of public fields, dictionaries included.
            // Unity leaves out Dictionary fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), s_Compact);
        }

        // Sets only the fields present in the JSON; a nested class object already there is overwritten in place.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException("objectToOverwrite");
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            JsonObject root;
            try
            {
                root = JsonNode.Parse(json) as JsonObject;
                if (root != null)
                {
                    Overwrite(root, objectToOverwrite);
                }
            }
            catch (JsonException e)
            {
                // malformed JSON or a value of the wrong type: what Unity throws
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (root == null)
            {
                throw new ArgumentException("JSON parse error: the root must be an object.");
            }
        }

        private static void Overwrite(JsonObject json, object target)
        {
            Type type = target.GetType();
            foreach (KeyValuePair<string, JsonNode> pair in json)
            {
                // Only public fields are matched, unlike Unity, which also fills private fields
                // marked SerializeField.
                FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (field == null || !IsSerialized(field))
                {
                    continue;
                }
                object current = field.GetValue(target);
                JsonObject nested = pair.Value as JsonObject;
                if (nested != null && current != null && !field.FieldType.IsValueType && IsPlainClass(field.FieldType))
                {
                    Overwrite(nested, current);
                    continue;
                }
                object value = pair.Value == null ? null : pair.Value.Deserialize(field.FieldType, s_Compact);
                field.SetValue(target, value);
            }
        }

        private static bool IsPlainClass(Type type)
        {
            return type != typeof(string) && !type.IsArray && !typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false);
        }

        private static JsonSerializerOptions MakeOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.IncludeFields = true;
            options.NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals;
            options.TypeInfoResolver = resolver;
            return options;
        }

        // Keep public instance fields only (no properties); objects are made without running a constructor
        // with parameters, as Unity's serializer does.
        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo field = info.Properties[i].AttributeProvider as FieldInfo;
                if (field == null || !IsSerialized(field))
                {
                    info.Properties.RemoveAt(i);
                }
            }
            Type type = info.Type;
            if (!type.IsAbstract && !type.IsInterface)
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    info.CreateObject = () => ctor.Invoke(null);
                }
                else
                {
                    info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
                }
            }
        }
    }
}
