// Stand-in for Unity's scene manager (not Unity's code): the start registers what each build index holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static int sLoadingScene = -1;
        static Dictionary<int, Action> sScenes = new Dictionary<int, Action>();
        static List<int> sPendingScenes = new List<int>();

        public static void registerScene(int buildIndex, Action build) { sScenes[buildIndex] = build; }

        /// <summary>The scene loads at the end of the frame; its objects wake once all are made.</summary>
        public static void LoadScene(int buildIndex, LoadSceneMode mode)
        {
            sPendingScenes.Add(buildIndex);
        }

        /// <summary>Destroys the scene's objects at the end of the frame.</summary>
        public static void UnloadSceneAsync(int buildIndex)
        {
            EngineLoop.sObjects.Where(o => o.transform.parent == null && o.scene == buildIndex).ToList().ForEach(Object.Destroy);
        }

        internal static void loadPendingScenes()
        {
            foreach (int buildIndex in sPendingScenes.ToList())
            {
                sLoadingScene = buildIndex;
                sScenes[buildIndex]();
                sLoadingScene = -1;
                EngineLoop.sObjects.Where(o => o.scene == buildIndex).ToList().ForEach(EngineLoop.wake);
            }
            sPendingScenes.Clear();
        }

        internal static void reset()
        {
            sScenes.Clear();
            sPendingScenes.Clear();
        }
    }
}
