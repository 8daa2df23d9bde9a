// Stand-in for the Unity engine (no asset database here): ScriptableObject, Resources reading the
// game's JSON assets, and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>
    /// Assets are JSON files under "Resources/" beside the game's assembly, one an asset:
    /// {"type": "Full.Type.Name", "name": "...", "fields": {"field": value, ...}}. Enums by name;
    /// a Sprite or AudioClip field gets a blank placeholder of the given name.
    /// Each file is made once; later loads give the same instances.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir))
                return found.ToArray();
            string[] files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
                if (Load(file) is T asset)
                    found.Add(asset);
            return found.ToArray();
        }

        private static Object Load(string file)
        {
            if (cache.TryGetValue(file, out Object cached))
                return cached;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            JsonElement root = doc.RootElement;
            string typeName = root.GetProperty("type").GetString();
            Type type = Engine.FindType(typeName);
            Object asset = null;
            if (type == null)
                Debug.LogError($"Resources: no type '{typeName}' for {file}");
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = root.GetProperty("name").GetString();
                foreach (JsonProperty p in root.GetProperty("fields").EnumerateObject())
                {
                    FieldInfo f = Engine.FindField(type, p.Name);
                    if (f == null)
                        Debug.LogError($"Resources: no field '{p.Name}' on {type.Name} in {file}");
                    else
                        f.SetValue(asset, Convert(p.Value, f.FieldType));
                }
                (asset as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }
            cache[file] = asset;
            return asset;
        }

        private static object Convert(JsonElement value, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, value.GetString());
            if (typeof(Object).IsAssignableFrom(type))
            {
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = value.GetString();
                return placeholder;
            }
            return JsonSerializer.Deserialize(value.GetRawText(), type, options);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped in this stub; Unity keeps it in the attribute's tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped in this stub; Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        /// <summary>
        /// Only menuName is offered; Unity's attribute also has fileName and order.
        /// </summary>
        public string menuName { get; set; }
    }

    /// <summary>AddComponent adds the required components first when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only one required type is taken; Unity also has constructors for two and three types
        /// (m_Type1, m_Type2).
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum RuntimeInitializeLoadType
    {
        /// <summary>
        /// Only BeforeSceneLoad exists here; Unity's enum has further values such as
        /// AfterSceneLoad.
        /// </summary>
        BeforeSceneLoad,
    }

    /// <summary>Engine.Start runs these static methods once.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        /// <summary>
        /// The load type is ignored in this stub; Unity keeps it in the attribute's loadType
        /// property.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
}
