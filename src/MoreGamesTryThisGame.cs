using UnityEngine;

/// <summary>
/// The "try this game" popup of the "MoreGames" scene.
/// </summary>
public class MoreGamesTryThisGame : MonoBehaviour
{
    public void HidePopup()
    {
        gameObject.SetActive(false);
    }
}
