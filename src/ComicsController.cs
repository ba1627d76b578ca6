/*
 * Plays a sequence of full-screen comic pages and then moves on to the next scene. Start builds
 * the resource folder prefix and launches ShowComics by its string name, so both ScipComics and
 * the coroutine itself can stop it by that name. Each loop turn tweens an overlay texture from
 * opaque black to clear, swaps in the next page texture, waits the scroll time, tweens back to
 * black and waits a quarter of the scroll time. After the last page it hands a final fade and the
 * level load to GameUtils.Waiting in a separate coroutine.
 */
using System.Collections;
using CytaVan;
using Holoville.HOTween;
using UnityEngine;

public class ComicsController : MonoBehaviour
{
    [SerializeField] private UITexture _screen;
    [SerializeField] private string _nextLevelName;
    [SerializeField] private string[] _namePages;
    private string _folderPath;
    [SerializeField] private UITexture _textureFade;
    [SerializeField] private Camera _camera;
    /// <summary>
    /// Seconds a page stays up; every fade and pause uses a quarter of it, so the default 5 gives
    /// 1.25-second fades.
    /// </summary>
    [SerializeField] private float _timetScrolling = 5f;

    void Start()
    {
        _folderPath = CalculateFolderPath();
        // Started by name because StopCoroutine("ShowComics") in ScipComics and inside the loop
        // only stops coroutines that were started with that string.
        StartCoroutine("ShowComics");
    }

    private void ShowComicsPage(int pageNumber)
    {
        // An out-of-range index only logs an error and leaves the current texture on screen.
        if (pageNumber < _namePages.Length)
            _screen.mainTexture = Resources.Load(_folderPath + _namePages[pageNumber], typeof(Texture)) as Texture;
        else
            MonoLog.LogError(MonoLog.Channel.All, "ComicsController : Attempting to load nonexistent page.");
    }

    private void LoadNextLevel()
    {
        // The main menu scene is loaded directly; any other scene name goes through Loader.Load.
        if (_nextLevelName == "MainMenu")
            Application.LoadLevel(_nextLevelName);
        else
            Loader.Load(_nextLevelName);
    }

    private string CalculateFolderPath()
    {
        var path = "Comics/ipad/";
        MonoLog.Log(MonoLog.Channel.All, "ComicsController path : " + path);
        return path;
    }

    private void ScipComics()
    {
        // Stopping first means no further page is shown once the level load begins.
        StopCoroutine("ShowComics");
        LoadNextLevel();
    }

    private IEnumerator ShowComics()
    {
        var countPages = 0;
        while (true)
        {
            // With the default 5 seconds, one page cycle is a 1.25 s fade from black, 5 s on
            // screen, a 1.25 s fade to black and a further 1.25 s wait.
            if (countPages < _namePages.Length)
            {
                FadeOut(_textureFade, _timetScrolling / 4f);
                ShowComicsPage(countPages);
                countPages++;
            }
            else
            {
                // Started with an IEnumerator rather than a name, so the
                // StopCoroutine("ShowComics") call below does not cancel this delayed fade and
                // level load.
                StartCoroutine(GameUtils.Waiting(_timetScrolling / 4f,
                        () => FadeIn(_textureFade, _timetScrolling / 4f),
                        () => LoadNextLevel()));
                // Ends this coroutine so the loop does not run again after the last page.
                StopCoroutine("ShowComics");
            }

            yield return new WaitForSeconds(_timetScrolling);
            // Covers the page with black before the next page texture is swapped in.
            FadeIn(_textureFade, _timetScrolling / 4f);
            yield return new WaitForSeconds(_timetScrolling / 4f);
        }
    }

    public static void FadeIn(UITexture fadeTexture, float fadeIn)
    {
        if (!fadeTexture)
            MonoLog.LogError(MonoLog.Channel.Core, "GameUtils::SwitchCamera on firstCamera missong GuiTexture Component. Please Fix It");

        // Tweens the overlay color to opaque black over fadeIn seconds, which hides the page
        // underneath.
        var parms = new TweenParms();
        var color = Color.black;
        color.a = 1f;
        parms.Prop("color", color);
        parms.Delay(0f);
        HOTween.To(fadeTexture, fadeIn, parms);
    }

    public static void FadeOut(UITexture fadeTexture, float fadeOut)
    {
        if (!fadeTexture)
            MonoLog.LogError(MonoLog.Channel.Core, "GameUtils::SwitchCamera on firstCamera missong GuiTexture Component. Please Fix It");

        // Snaps the overlay to opaque black and then tweens its alpha to 0 over fadeOut seconds,
        // which reveals the page.
        var color = Color.black;
        fadeTexture.color = color;
        color.a = 0f;
        var parms = new TweenParms();
        parms.Prop("color", color);
        parms.Delay(0f);
        HOTween.To(fadeTexture, fadeOut, parms);
    }
}
