/*
 * Shows the splash image loaded from Resources, then after one second of scaled time additively
 * loads the Preloader scene, leaving the splash objects in place.
 */
using UnityEngine;

public class SplashController : MonoBehaviour {
    /// <summary>
    /// Image at the start screen
    /// </summary>
    [SerializeField]
    private UITexture _splash = null;

    private void Start() {
        string texturePath = "Splash/ipad";
        _splash.mainTexture = Resources.Load(texturePath, typeof(Texture)) as Texture;

        // Invoke finds the method by its string name, so renaming LoadPreloader stops the
        // preloader from loading.
        this.Invoke("LoadPreloader", 1f);
    }

    private void LoadPreloader() {
        Application.LoadLevelAdditive("Preloader");
    }
}
