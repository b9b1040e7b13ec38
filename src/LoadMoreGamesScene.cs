/*
 * On start, adds the MoreGames scene on top of the current scenes, and also adds the
 * MoreGamesFullscreen scene while needShowFullscreenGame stays true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadMoreGamesScene : MonoBehaviour
{
    public bool needShowFullscreenGame = true;

	void Start () {
        SceneManager.LoadScene("MoreGames", LoadSceneMode.Additive);
        if (needShowFullscreenGame)
        {
            SceneManager.LoadScene("MoreGamesFullscreen", LoadSceneMode.Additive);
        }
    }
}
