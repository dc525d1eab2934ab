/*
 * Singleton that loads scenes additively alongside its own scene and counts the current level. It
 * drives a fade by lowering the material's "Cutoff" each frame from MaxCutoff, and the fade
 * restarts whenever the next level loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
    public static LevelManager Instance { get; private set; }

    private int currentLevel = 1;

    [SerializeField]
    private float Speed;

    public Material FadeMaterial;

    [SerializeField]
    private float MaxCutoff;

    private float CurrentCutoff;


    private void Awake() {
        if (Instance == null) {
            Instance = this;

            SceneManager.LoadSceneAsync("Level1", LoadSceneMode.Additive);
            CurrentCutoff = MaxCutoff;
        } else {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    private void Update() {
        CurrentCutoff -= Time.deltaTime * Speed;
        FadeMaterial.SetFloat("Cutoff", CurrentCutoff);

        if (Input.GetKeyUp("r")) {
            ReloadLevel();
        }
    }

    public void LoadNextLevel() {
        SceneManager.UnloadSceneAsync(currentLevel);
        // Levels are build indices 1 to 5. At 5 the counter drops to 0, so index 1 is loaded and
        // currentLevel becomes 1.
        if (currentLevel >= 5) {
            currentLevel = 0;
        }
        SceneManager.LoadSceneAsync(currentLevel + 1, LoadSceneMode.Additive);

        currentLevel++;
        CurrentCutoff = MaxCutoff;
    }

    public void ReloadLevel() {
        // Unlike LoadNextLevel, this leaves CurrentCutoff unchanged, so the fade does not restart.
        SceneManager.UnloadSceneAsync(currentLevel);
        SceneManager.LoadSceneAsync(currentLevel, LoadSceneMode.Additive);
        
    }
}
