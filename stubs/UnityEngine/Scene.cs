// Stand-in for the Unity engine API (UnityEngine.SceneManagement, UnityEngine.Resources): scenes and assets come from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// At the end of the frame: destroys every object not kept by DontDestroyOnLoad and builds the scene
        /// through the builder the host registered for that index.
        public static void LoadScene(int sceneBuildIndex) { Host.s_PendingLoad = sceneBuildIndex; }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// What the host registered under that path.
        public static Object Load(string path)
        {
            return s_Assets[path];
        }

        /// What the host registered; anything unregistered (an AudioClip, Sprite or RuntimeAnimatorController) is
        /// a blank placeholder named after the path (missing art).
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (s_Assets.TryGetValue(path, out asset)) return asset as T;
            T placeholder = (T)Activator.CreateInstance(typeof(T));
            placeholder.name = path;
            s_Assets[path] = placeholder;
            return placeholder;
        }
    }
}
