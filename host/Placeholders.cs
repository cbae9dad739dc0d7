// What the editor's serialized scenes would hold and the scene stand-ins leave empty: every serialized reference
// of a project component that is still empty gets the scene's instance of that component, or a blank placeholder
// named after its field; empty arrays, lists, strings and serializable classes are made as Unity makes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Fills empty serialized references after a scene is built (Fill) or after a prefab is built
    /// (FillAsset). Empty strings, lists and arrays are also made, as Unity would deserialize them.
    /// </summary>
    public static class Placeholders
    {
        /// <summary>
        /// Only components whose type comes from this assembly have their fields filled; Unity's
        /// own components are left as they are.
        /// </summary>
        static readonly Assembly game = typeof(SoundManager).Assembly;
        /// <summary>
        /// The first scene instance of each project type. It is cleared at the start of each Fill,
        /// so a new scene does not reuse instances from the one before it.
        /// </summary>
        static readonly Dictionary<Type, Component> sceneInstances = new Dictionary<Type, Component>();
        /// <summary>
        /// Set only while FillAsset runs, and reset to null after it, so Make offers a prefab's own
        /// instances only to that prefab's placeholders.
        /// </summary>
        static Dictionary<Type, Component> prefabInstances;

        public static void Fill(IEnumerable<GameObject> made)
        {
            sceneInstances.Clear();
            // Only components on objects made by this build get their fields filled.
            List<Component> comps = made.SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Assembly == game).ToList();
            // Instances are looked up across the whole scene, including inactive objects, so
            // objects kept from an earlier scene can still fill a reference. TryAdd keeps the
            // first one found of each type.
            foreach (Component c in Engine.FindObjectsOfType<Component>(true).Where(c => c.GetType().Assembly == game))
            {
                sceneInstances.TryAdd(c.GetType(), c);
            }
            foreach (Component c in comps)
            {
                FillFields(c, c.transform);
            }
        }

        /// <summary>Fills a prefab made by the host: its placeholders are part of the prefab, or the prefab's own
        /// instance of a project component.</summary>
        public static void FillAsset(GameObject root)
        {
            // Transform enumeration reaches inactive children too, so the whole prefab tree is
            // collected with the root first.
            List<Component> comps = Subtree(root.transform).SelectMany(t => t.gameObject.GetComponents<Component>()).Where(c => c.GetType().Assembly == game).ToList();
            prefabInstances = new Dictionary<Type, Component>();
            // The first component of each type in tree order wins, so the root's own component is
            // preferred.
            comps.ForEach(c => prefabInstances.TryAdd(c.GetType(), c));
            foreach (Component c in comps)
            {
                FillFields(c, c.transform);
            }
            prefabInstances = null;
        }

        /// <summary>
        /// Depth-first and pre-order: each node comes before its children.
        /// </summary>
        static IEnumerable<Transform> Subtree(Transform t)
        {
            yield return t;
            foreach (Transform child in t)
            {
                foreach (Transform d in Subtree(child))
                {
                    yield return d;
                }
            }
        }

        /// <summary>
        /// Matches field names with any of the three spellings, ignoring case, such as
        /// "IconViewPrefab" or "perfabsPack03". Make turns such fields into separate unparented
        /// assets that are never shared.
        /// </summary>
        static bool IsPrefabName(string name)
        {
            string n = name.ToLowerInvariant();
            return n.Contains("prefab") || n.Contains("perfab") || n.Contains("prefeab");
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            // Keeps the fields Unity would serialize: public or marked [SerializeField], and
            // neither readonly nor [NonSerialized].
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))));
        }

        static void FillFields(object target, Transform holder)
        {
            foreach (FieldInfo f in Serialized(target.GetType()))
            {
                // A hidden reference is kept as it is, even when null. Strings, arrays and lists
                // under it are still made.
                bool hidden = f.IsDefined(typeof(HideInInspector)) || Scenes.LeftEmpty.Contains(target.GetType().Name + "." + f.Name);
                object value = f.GetValue(target), given = value;
                // The key is the component's type name plus the field name. When the key is
                // absent, size stays 0 and no array is grown.
                Scenes.ArraySizes.TryGetValue(target.GetType().Name + "." + f.Name, out int size);
                // An array is grown only when it is null or empty and a size is listed. For
                // example, an empty FortuneWheelManager.lightSpin becomes 8 slots, each filled
                // with its own placeholder, named lightSpin_0 to lightSpin_7.
                if (f.FieldType.IsArray && (value == null || ((Array)value).Length == 0) && size > 0)
                {
                    value = Array.CreateInstance(f.FieldType.GetElementType(), size);
                }
                object filled = FillValue(value, f.FieldType, f.Name, holder, hidden, size, true);
                // The field is written only when the filled value is a different object, so an
                // array or list that was filled in place is not set again.
                if (!ReferenceEquals(given, filled))
                {
                    f.SetValue(target, filled);
                }
            }
        }

        /// <summary>
        /// shared is true only for a field's own value. Array and list elements pass false, so each
        /// element gets its own placeholder rather than the scene's single instance.
        /// </summary>
        static object FillValue(object value, Type type, string name, Transform holder, bool hidden, int size, bool shared)
        {
            if (type == typeof(string))
            {
                // A null string becomes "", which is what Unity gives an unset serialized string.
                return value ?? "";
            }
            if (type.IsArray)
            {
                // A null array becomes an empty one. Elements are filled in place, with names such
                // as "sprites_0" and "sprites_1".
                Array a = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(FillValue(a.GetValue(i), type.GetElementType(), name + "_" + i, holder, hidden, 0, false), i);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value ?? (IList)Activator.CreateInstance(type);
                Type item = type.GetGenericArguments()[0];
                // A list is grown to size only when it starts empty. Value types get their default
                // and references start null, so the next loop makes their placeholders.
                for (int i = list.Count; list.Count == 0 && i < size; i++)
                {
                    list.Add(item.IsValueType ? Activator.CreateInstance(item) : null);
                }
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = FillValue(list[i], item, name + "_" + i, holder, hidden, 0, false);
                }
                return list;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // Reads as (value is non-null and alive) or hidden. Unity's bool conversion is
                // false for a destroyed object, so a destroyed reference is replaced, while a
                // hidden one is returned untouched.
                return value != null && (UnityEngine.Object)value || hidden ? value : Make(type, name, holder, shared);
            }
            // A serializable project class with a parameterless constructor is created when it is
            // null, and its own fields are filled with the same holder, so its placeholders hang
            // under the component that owns it.
            if (type.IsClass && type.IsSerializable && type.Assembly == game && type.GetConstructor(Type.EmptyTypes) != null)
            {
                value = value ?? Activator.CreateInstance(type);
                FillFields(value, holder);
            }
            return value;
        }

        /// <summary>A blank placeholder of the field's type, named after the field; an array's elements are each their own.</summary>
        public static UnityEngine.Object Make(Type type, string name, Transform holder, bool shared)
        {
            // A prefab-named field gets an unparented asset that is never shared.
            bool loose = IsPrefabName(name);
            // A holder that is not among the live objects belongs to a prefab, so its placeholders
            // are made as assets too.
            bool asset = loose || holder.gameObject.isAssetObject();
            // null for elements and prefab-named fields, so they are never reused; the prefab's
            // instances for assets; the scene's instances otherwise.
            Dictionary<Type, Component> known = !shared || loose ? null : asset ? prefabInstances : sceneInstances;
            // The dictionaries are keyed by exact type, so a subclass instance does not fill a
            // field of its base type.
            if (typeof(Component).IsAssignableFrom(type) && known != null && known.TryGetValue(type, out Component existing))
            {
                return existing;
            }
            if (type.IsAbstract)
            {
                // An abstract type is replaced by the first concrete subtype that GetTypes returns
                // from the same assembly; First throws when there is none.
                type = type.Assembly.GetTypes().First(t => type.IsAssignableFrom(t) && !t.IsAbstract);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // The bracket makes asset placeholders as assets, matching the scope used around
                // prefabs in Scenes.
                Engine.AssetScope += asset ? 1 : 0;
                GameObject go = new GameObject(name);
                Engine.AssetScope -= asset ? 1 : 0;
                // A non-loose placeholder becomes a child of the holder. Its field name decides
                // whether it starts inactive; for example, a placeholder for a field named "pnWin"
                // is made inactive because Scenes.Hidden lists that name.
                if (!loose)
                {
                    go.transform.SetParent(holder, false);
                    go.SetActive(!Scenes.Hidden.Contains(name));
                }
                if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
                {
                    return type == typeof(GameObject) ? (UnityEngine.Object)go : go.transform;
                }
                // A Button placeholder gets an Image on the same object before the Button is
                // added.
                if (type == typeof(UnityEngine.UI.Button))
                {
                    go.AddComponent<UnityEngine.UI.Image>();
                }
                Component c = go.AddComponent(type);
                if (c is UnityEngine.UI.Image image)
                {
                    // The sprite takes the field's name, so Look prints a placeholder image as
                    // "[fieldName]".
                    image.sprite = new Sprite { name = name };
                }
                if (type.Assembly == game)
                {
                    // The new component is recorded before its own fields are filled, so a nested
                    // field of the same type finds this one instead of making another. Its
                    // placeholders are made under this object.
                    known?.TryAdd(type, c);
                    FillFields(c, go.transform);
                }
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // Lookup order for a field named "databaseShop" of type DatabaseShop:
                // Resources/DatabaseShop_databaseShop.json, then Resources/DatabaseShop.json, then
                // a blank instance.
                UnityEngine.Object data = Assets.Data(type, type.Name + "_" + name) ?? Assets.Data(type) ?? (UnityEngine.Object)Activator.CreateInstance(type, true);
                if (type.Assembly == game)
                {
                    Engine.AssetScope++;
                    // The data's references hang under a fresh holder object named after the type.
                    // That holder is made inside the scope, so it counts as an asset and its
                    // placeholders are assets.
                    FillFields(data, new GameObject(type.Name).transform);
                    Engine.AssetScope--;
                }
                // The field's name replaces the name Assets.Data gave the data.
                data.name = name;
                return data;
            }
            // A material gets the constructor that takes a shader, passed null. Any other type
            // uses its parameterless constructor, which may be non-public.
            UnityEngine.Object blank = type == typeof(Material) ? new Material((Shader)null) : (UnityEngine.Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static bool isAssetObject(this GameObject g)
        {
            // Anything outside the engine's live list counts as an asset, including objects made
            // while AssetScope was raised.
            return !Engine.LiveObjects().Contains(g);
        }
    }
}
