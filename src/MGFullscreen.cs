/*
 * Runs the fullscreen game promo scene: on its first Start it asks the manager to load a game and
 * hides both images until ShowFullscreenGame supplies a sprite. On any later load it unloads
 * itself at once. Closing and clicking the game both unload the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MGFullscreen : MonoBehaviour
{
    public Animator animator;
    public Image imageBkg;
    public Image imageGamePreview;

    GameInfo gameInfo;
    /// <summary>
    /// Static, so it outlives scene unloads: once set, every later load of this scene closes
    /// itself, so the overlay shows once per run.
    /// </summary>
    static bool isShowThis;

    void Start ()
    {
        Debug.Log("MGFullscreen Start");
        if (isShowThis)
        {
            ClickClose();
        }
        else
        {
            if (MoreGamesManager.instance)
            {
                MoreGamesManager.instance.LoadFullscreenGame();
            }
            imageBkg.gameObject.SetActive(false);
            imageGamePreview.gameObject.SetActive(false);
        }
        isShowThis = true;
    }

    public void HideMoreGames()
    {
       
        SceneManager.UnloadScene("MoreGamesFullscreen");
    }

    public void ShowMoreGames()
    {
        MoreGamesTryThisGame mg = FindObjectOfType<MoreGamesTryThisGame>();
        if (mg)
        {
            mg.HidePopup();
        }
    }

    public void ShowFullscreenGame(GameInfo info, Sprite s)
    {
        Debug.Log("Fullscreen sprite = " + s);
        gameInfo = info;
        imageGamePreview.sprite = s;
        imageBkg.gameObject.SetActive(true);
        imageGamePreview.gameObject.SetActive(true);
    }

    public void ClickClose()
    {
        SceneManager.UnloadScene("MoreGamesFullscreen");
    }

    public void ClickGame()
    {
        Application.OpenURL(gameInfo.linkGooglePlay);
        ClickClose();
    }
}
