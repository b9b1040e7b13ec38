/*
 * Drives the More Games flow as the engine would: the scenes' objects are built by hand, Start
 * goes out through SendMessage, and frames pass through Engine.NextFrame. Each test then checks
 * the loaded scene names, which images are active, or what ClickGame prints. The tests that expect
 * a preview make the MoreGamesManager before MGFullscreen starts, and the preview comes one frame
 * after that Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MoreGamesTests : PlayTest
{
    static void OpenMoreGames(bool needShowFullscreenGame)
    {
        GameObject menu = new GameObject("Menu");
        // The flag is set after Awake has run but before Start, the call that loads the scenes.
        menu.AddComponent<LoadMoreGamesScene>().needShowFullscreenGame = needShowFullscreenGame;
        menu.SendMessage("Start");
    }

    static MoreGamesManager Manager()
    {
        MoreGamesManager manager = new GameObject("MoreGames").AddComponent<MoreGamesManager>();
        manager.fullscreenGame = new GameInfo { linkGooglePlay = "market://details?id=com.example.promoted" };
        manager.fullscreenGamePreview = new Sprite();
        return manager;
    }

    /// <summary>
    /// The images are assigned before Start because Start hides them.
    /// </summary>
    static MGFullscreen StartFullscreen()
    {
        MGFullscreen fullscreen = new GameObject("MoreGamesFullscreen").AddComponent<MGFullscreen>();
        fullscreen.imageBkg = new GameObject("Background").AddComponent<Image>();
        fullscreen.imageGamePreview = new GameObject("Preview").AddComponent<Image>();
        fullscreen.gameObject.SendMessage("Start");
        return fullscreen;
    }

    /// <summary>
    /// Expected names are in load order, as loadedScenes keeps them.
    /// </summary>
    [Theory]
    [InlineData(true, new[] { "MoreGames", "MoreGamesFullscreen" })]
    [InlineData(false, new[] { "MoreGames" })]
    public void OpeningLoadsTheFullscreenPromoOnlyWhenAsked(bool needShowFullscreenGame, string[] scenes)
    {
        OpenMoreGames(needShowFullscreenGame);
        Assert.Equal(scenes, SceneManager.loadedScenes);
    }

    [Fact]
    public void FullscreenPromoShowsThePreviewAFrameLaterOncePerRun()
    {
        OpenMoreGames(true);
        MoreGamesManager manager = Manager();
        MGFullscreen fullscreen = StartFullscreen();
        Assert.False(fullscreen.imageBkg.gameObject.activeSelf);
        Assert.False(fullscreen.imageGamePreview.gameObject.activeSelf);
        // One frame lets the manager's waiting coroutine find MGFullscreen and hand it the game
        // and its preview.
        Engine.NextFrame();
        Assert.True(fullscreen.imageBkg.gameObject.activeSelf);
        Assert.True(fullscreen.imageGamePreview.gameObject.activeSelf);
        Assert.Same(manager.fullscreenGamePreview, fullscreen.imageGamePreview.sprite);

        Assert.Contains("MoreGamesFullscreen", SceneManager.loadedScenes);
        // A second MGFullscreen starting in the same run unloads the promo scene instead of
        // showing it, so the promo shows once per run.
        StartFullscreen();
        Assert.DoesNotContain("MoreGamesFullscreen", SceneManager.loadedScenes);
    }

    [Fact]
    public void WithoutAManagerThePromoStaysHidden()
    {
        // With no manager and no opened scene, nothing hands the promo a game, so the frame leaves
        // it hidden.
        MGFullscreen fullscreen = StartFullscreen();
        Engine.NextFrame();
        Assert.False(fullscreen.imageGamePreview.gameObject.activeSelf);
    }

    [Fact]
    public void ClickGameOpensThePromotedGameAndCloses()
    {
        OpenMoreGames(true);
        MoreGamesManager manager = Manager();
        MGFullscreen fullscreen = StartFullscreen();
        Engine.NextFrame();
        Assert.Contains("OpenURL " + manager.fullscreenGame.linkGooglePlay, Output(fullscreen.ClickGame));
        Assert.Equal(new[] { "MoreGames" }, SceneManager.loadedScenes);
    }

    [Fact]
    public void ClickCloseAndHideMoreGamesClose()
    {
        OpenMoreGames(true);
        MGFullscreen fullscreen = StartFullscreen();
        fullscreen.ClickClose();
        Assert.Equal(new[] { "MoreGames" }, SceneManager.loadedScenes);
        OpenMoreGames(true);
        // The scene list keeps duplicate names, so the reopening's MoreGames stays beside the
        // first one once the promo closes.
        fullscreen.HideMoreGames();
        Assert.Equal(new[] { "MoreGames", "MoreGames" }, SceneManager.loadedScenes);
    }

    [Fact]
    public void ShowMoreGamesHidesTheTryThisGamePopupWhenThereIsOne()
    {
        MGFullscreen fullscreen = StartFullscreen();
        // The first call meets no popup and must not fail; the popup is made only for the second
        // call.
        fullscreen.ShowMoreGames();
        GameObject popup = new GameObject("TryThisGame");
        popup.AddComponent<MoreGamesTryThisGame>();
        fullscreen.ShowMoreGames();
        Assert.False(popup.activeSelf);
    }
}
