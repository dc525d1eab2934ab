// Stand-in for Unity's scene loading: scenes load at once, filled by the host's handler.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

public static class SceneManager {
    public static string[] BuildScenes;
    public static List<string> Loaded = new();
    public static Action<string> sceneLoaded;
    internal static string Loading;

    public static void LoadSceneAsync(int buildIndex, LoadSceneMode mode) => LoadSceneAsync(BuildScenes[buildIndex], mode);

    /// <summary>
    /// Loads at once and returns void; Unity's loads over later frames, returning an
    /// AsyncOperation.
    /// </summary>
    public static void LoadSceneAsync(string name, LoadSceneMode mode) {
        Loaded.Add(name);
        Loading = name;
        sceneLoaded(name);
        Loading = null;
    }

    public static void UnloadSceneAsync(int buildIndex) {
        Loaded.Remove(BuildScenes[buildIndex]);
        Engine.Objects.FindAll(o => o.scene == BuildScenes[buildIndex]).ForEach(Object.Destroy);
    }
}
