/*
 * Asset of color-to-prefab pairs, made from the Create menu, that LevelGenerator matches map
 * pixels against.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorToPrefab {
    public Color color;
    public GameObject prefab;
}

[CreateAssetMenu(fileName = "New ColorToPrefabData", menuName = "ColorToPrefabData")]
public class ColorToPrefabData : ScriptableObject {
    public ColorToPrefab[] ColorsToPrefab;
}
