/*
 * Builds a level from a texture by reading every pixel of Map. Each non-transparent pixel spawns,
 * as children of this object, every prefab whose color matches it exactly, placed at the pixel's
 * coordinates plus Offset.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour {
    public Texture2D Map;

    public ColorToPrefabData Colors;

    private ColorToPrefab[] ColorMappings;

    public Vector2 Offset;

    private void Awake() {
        ColorMappings = Colors.ColorsToPrefab;
        GenerateLevel();
    }

    private void GenerateLevel() {
        for (int x = 0; x < Map.width; x++) {
            for (int y = 0; y < Map.height; y++) {
                GenerateTile(x, y);
            }
        }
    }

    private void GenerateTile(int x, int y) {
        var pixelColor = Map.GetPixel(x, y);

        //ignore if pixel is transparent
        if (pixelColor.a == 0) {
            return;
        }

        foreach (ColorToPrefab colorMapping in ColorMappings) {
            if (colorMapping.color.Equals(pixelColor)) {
                // For example, pixel (3, 4) with Offset (-10, -5) lands at (-7, -1).
                var position = new Vector2(x, y) + Offset;
                Instantiate(colorMapping.prefab, position, Quaternion.identity, transform);
            }
        }
    }
}
