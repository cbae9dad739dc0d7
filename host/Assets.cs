// The host's Resources: the data assets of src/Resources (JSON, copied beside the program) and the level prefabs.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Assets
    {
        public static UnityEngine.Object Load(string path, Type type)
        {
            return path.StartsWith("Levels/") || path.StartsWith("Hints/") ? Levels.Load(path) : Data(type, path);
        }

        /// <summary>A ScriptableObject filled from Resources/&lt;path or type name&gt;.json, or null when there is none.</summary>
        public static UnityEngine.Object Data(Type type, string path = null)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", (path ?? type.Name) + ".json");
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || !File.Exists(file))
            {
                return null;
            }
            ScriptableObject data = (ScriptableObject)Activator.CreateInstance(type, true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), data);
            data.name = Path.GetFileName(path ?? type.Name);
            return data;
        }
    }
}
