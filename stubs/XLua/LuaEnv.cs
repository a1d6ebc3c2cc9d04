// Stand-in for XLua's LuaEnv: the Lua state is a MoonSharp script; require() finds modules through the loaders added with AddLoader.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Loaders;
using MoonSharp.Interpreter.Platforms;

namespace XLua
{
    public class LuaEnv
    {
        public delegate byte[] CustomLoader(ref string filepath);

        private readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        private Script script;

        // MoonSharp takes the UnityEngine stand-in for Unity and would pick its limited platform and a Resources loader
        // that fails; this is plain .NET, so its flags are detected and Unity's is cleared before the first Script.
        static LuaEnv()
        {
            BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            typeof(PlatformAutoDetector).GetMethod("AutoDetectPlatformFlags", flags).Invoke(null, null);
            typeof(PlatformAutoDetector).GetProperty("IsRunningOnUnity", flags).SetValue(null, false);
        }

        public LuaEnv()
        {
            script = new Script(CoreModules.Preset_Complete);
            script.Options.ScriptLoader = new CustomScriptLoader(customLoaders);
            script.Options.DebugPrint = s => UnityEngine.Debug.Log("LUA: " + s);
        }

        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        // Returns the chunk's return values, or null when it returns none.
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            DynValue result = script.DoString(chunk, null, chunkName);
            if (result.Type == DataType.Void)
            {
                return null;
            }
            if (result.Type != DataType.Tuple)
            {
                return new object[] { result.ToObject() };
            }
            if (result.Tuple.Length == 0)
            {
                return null;
            }
            object[] values = new object[result.Tuple.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = result.Tuple[i].ToObject();
            }
            return values;
        }

        // MoonSharp collects its own garbage: no references wait to be released.
        public void Tick()
        {
        }

        public void Dispose()
        {
            script = null;
            customLoaders.Clear();
        }

        // Hands require('name') to the custom loaders in the order they were added; the first that gives bytes wins.
        private class CustomScriptLoader : IScriptLoader
        {
            private readonly List<CustomLoader> loaders;
            private readonly Dictionary<string, byte[]> found = new Dictionary<string, byte[]>();

            public CustomScriptLoader(List<CustomLoader> loaders)
            {
                this.loaders = loaders;
            }

            public string ResolveModuleName(string modname, Table globalContext)
            {
                foreach (CustomLoader loader in loaders)
                {
                    string filepath = modname;
                    byte[] bytes = loader(ref filepath);
                    if (bytes != null)
                    {
                        found[filepath] = bytes;
                        return filepath;
                    }
                }
                return null;
            }

            public string ResolveFileName(string filename, Table globalContext)
            {
                return filename;
            }

            public object LoadFile(string file, Table globalContext)
            {
                if (found.Remove(file, out byte[] bytes))
                {
                    return new MemoryStream(bytes);
                }
                return File.OpenRead(file);
            }
        }
    }
}
