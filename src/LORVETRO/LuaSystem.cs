/*
 * Wraps one XLua environment for the game. init adds a loader that reads scripts from asset
 * bundles, and loadMain then runs LuaMain through require. update calls Tick every frame, and
 * shutdown runs LuaDispose before disposing the environment.
 */
using UnityEngine;
using System.IO;
using XLua;
using Stars;

namespace LORVETRO
{
    public class LuaSystem : SingletonNewFirst<LuaSystem>, IGameSubSystem
    {
        private LuaEnv luaEnv = new LuaEnv();

        public LuaEnv getLuaEnv()
        {
            return luaEnv;
        }

        public void fixUpdate(float deltaTime)
        {

        }

        public void init()
        {
            luaEnv.AddLoader(LuaCustomLoader);

        }

        public void loadMain()
        {
            luaEnv.DoString("require('LuaMain')");
        }

        /// <summary>
        /// Appends .lua.txt, so require('LuaMain') loads Lua\LuaMain.lua.txt from the bundles.
        /// Returning null lets XLua try its other loaders. The path under Application.dataPath is
        /// only handed back through ref filepath.
        /// </summary>
        private byte[] LuaCustomLoader(ref string filepath)
        {
            filepath += ".lua.txt";

            AssetBundleInfo abi = ResourceMgr.LoadSync("Lua\\" + filepath);
            filepath = Path.Combine(Application.dataPath, "Main/AB/Lua/" + filepath);

            if (abi != null)
            {
                TextAsset textAsset = abi.mainObject as TextAsset;
                if (textAsset != null)
                {
                    return textAsset.bytes;
                }
            }
            return null;
        }

        public void lateUpdate(float deltaTime)
        {

        }

        public void onPause()
        { }

        public void onResume()
        { }

        public void regEvent()
        { }

        public void removeEvent()
        { }

        public void resetWhenBackToLogin()
        {

        }

        public void shutdown()
        {
            luaEnv.DoString("require('LuaDispose')");
            luaEnv.Dispose();
        }

        public void update(float deltaTime)
        {
            luaEnv.Tick();
        }
    }
}
