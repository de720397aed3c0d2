// Stand-in for the Unity engine: the build list of scenes, which the host fills, and LoadScene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Entry i builds the scene with build index i.
        public static readonly List<Action> scenesInBuild = new List<Action>();

        internal static int pending = -1;

        // The load happens at the start of the next frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        // Replaces the scene: every object but those kept by DontDestroyOnLoad goes.
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            foreach (GameObject gameObject in GameObject.all.Where(o => o.transform.parent == null && !PlayerLoop.kept.Contains(o)).ToList())
            {
                PlayerLoop.Remove(gameObject);
            }
            int index = pending;
            pending = -1;
            scenesInBuild[index]();
        }
    }
}
