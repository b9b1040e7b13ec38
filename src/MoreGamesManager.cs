using System.Collections;
using UnityEngine;

/// <summary>
/// The "MoreGames" scene's manager: holds the game that the fullscreen promo shows, and its preview.
/// </summary>
public class MoreGamesManager : MonoBehaviour
{
    public static MoreGamesManager instance;

    public GameInfo fullscreenGame;
    public Sprite fullscreenGamePreview;

    void Awake ()
    {
        instance = this;
    }

    public void LoadFullscreenGame()
    {
        StartCoroutine(ShowFullscreenGameNextFrame());
    }

    /// <summary>
    /// Waits a frame: MGFullscreen asks before it hides its images, so the preview comes after its Start.
    /// </summary>
    IEnumerator ShowFullscreenGameNextFrame()
    {
        yield return null;
        MGFullscreen fullscreen = FindObjectOfType<MGFullscreen>();
        if (fullscreen)
        {
            fullscreen.ShowFullscreenGame(fullscreenGame, fullscreenGamePreview);
        }
    }
}
