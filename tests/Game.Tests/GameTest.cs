using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts as a fresh run of the game: no objects, its own saved values, statics as at launch.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly Player player = new Player();
        readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs.json");

        static readonly Dictionary<FieldInfo, object> launch = new Dictionary<FieldInfo, object>();

        /// <summary>The game's static fields as a launch leaves them (on empty saved values).</summary>
        static GameTest()
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-launch-" + Guid.NewGuid() + ".prefs.json");
            foreach (Type t in typeof(SoundManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    launch[f] = Copy(f.GetValue(null));
                }
            }
        }

        static object Copy(object value)
        {
            return value is Array a ? a.Clone() : value is ICollection c ? Activator.CreateInstance(c.GetType(), c) : value;
        }

        protected GameTest()
        {
            Launch();
        }

        /// <summary>The game closed and started again on the values saved so far.</summary>
        protected void Restart()
        {
            PlayerPrefs.Save();
            Launch();
            player.Start();
        }

        void Launch()
        {
            Engine.Reset();
            PlayerPrefs.FilePath = prefs;
            foreach (var pair in launch)
            {
                pair.Key.SetValue(null, Copy(pair.Value));
            }
        }

        /// <summary>Runs host commands, one a line, and fails on any exception the game threw.</summary>
        protected void Play(params string[] lines)
        {
            foreach (string line in lines)
            {
                player.Run(line);
            }
            Assert.Equal(0, player.Failures);
            Assert.Empty(Engine.Errors);
        }

        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        protected static GameObject Named(string name)
        {
            return Engine.LiveObjects().First(g => g.name == name);
        }

        public void Dispose()
        {
            File.Delete(prefs);
        }
    }
}
