/*
 * Checks the chapter and level lists: the scrolling ChapterListController, the ChapterElement and
 * LevelElement cells, the ChapterCellInfo and LevelCellInfo models behind them, and
 * LevelElementWrapper. Progress is set through GameRecord (stars per level, wins, current level).
 * The cells are then filled with SetInfo or SetLevelListInfo, and their members are read with
 * Field. A cell's screenshot comes from a saved file for a passed level, else a bundled texture
 * under Resources/Screenshots, else nothing, and the tests arrange each case by copying or moving
 * image files. Clicks on open cells change the scene; clicks on locked ones do not.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Xunit;
using Object = UnityEngine.Object;

public class ListTests : GameTest
{
    /// <summary>
    /// The scene is loaded before the controller is built, and one frame runs so the cells the
    /// callers read are in place.
    /// </summary>
    private static ChapterListController BuildChapterList()
    {
        SceneManager.LoadScene("ChapterList");
        GameObject go = Host.Build("{\"type\":\"ChapterListController\",\"chapterPrefab\":\"Prefabs/ChapterElement\"}");
        Host.RunFrames(1);
        return go.GetComponent<ChapterListController>();
    }

    /// <summary>
    /// Copies a bundled image to the path ImageUtil gives for the level's saved screenshot;
    /// File.Copy without overwrite throws if that file already exists, so each level is saved once
    /// per test.
    /// </summary>
    private static void SaveScreenshot(int levelId)
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Image", "star_full.png"), ImageUtil.GetScreenshotFilePath(true, levelId));
    }

    private static string StarSprite(Transform container, int index)
    {
        return Field<Image>(container.GetChild(index).GetComponent<Star>(), "statImage").sprite.name;
    }

    [Fact]
    public void ChapterListScrollsToTheCurrentChapterOpensUnlockedOnesAndToastsLockedOnes()
    {
        GameRecord.SetStarsInLevel(1, 20);
        GameRecord.SetCurrentLevel(15);
        RectTransform content = Field<ScrollRect>(BuildChapterList(), "scrollRect").content;

        // 12 cells of 200 spaced 110: 11 * 310 = 3410 between the first and last.
        Assert.Equal(12, content.childCount);
        // The content is that span plus 300: 3410 + 300 = 3710.
        Assert.Equal(3410f + 300f, content.sizeDelta.x);
        // The first and last cells sit 3410 apart, at -1805 and 1605.
        Assert.Equal(-1805f, content.GetChild(0).GetComponent<ChapterElement>().myTransform.anchoredPosition.x);
        Assert.Equal(1805f - 200f, content.GetChild(11).GetComponent<ChapterElement>().myTransform.anchoredPosition.x);
        // Level 15 is in the second chapter (levels 11-20), and the expected scroll offset is one
        // cell step, 310, less than 1705.
        Assert.Equal(1705f - 310f, content.anchoredPosition.x);

        // Chapter 3 is locked at 20 stars: the click toasts the 40 stars it needs and stays in
        // ChapterList.
        Assert.True(Host.Click(Field<Button>(content.GetChild(2).GetComponent<ChapterElement>(), "myButton")));
        Assert.Contains("showToastAndroid,Collect 40 Stars to Unlock New Levels", Log);
        Assert.Equal("ChapterList", SceneManager.GetActiveScene().name);

        // An open chapter loads LevelList and records its ordinal as the current chapter.
        Assert.True(Host.Click(Field<Button>(content.GetChild(0).GetComponent<ChapterElement>(), "myButton")));
        Assert.Equal("LevelList", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameRecord.CurrentChapterOrdinal);

        // A new list is built after reloading ChapterList, and its back button leads to Home.
        Assert.True(Host.Click(Field<Button>(BuildChapterList(), "backButton")));
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChapterCellShowsStarsOrLockAndItsScreenshotFromDiskElseResourcesElseNone()
    {
        // 3 + 2 = 5 stars, all ten levels of chapter 1 won, and a screenshot saved for level 1.
        GameRecord.SetStarsInLevel(1, 3);
        GameRecord.SetStarsInLevel(2, 2);
        GameRecord.Win(10);
        SaveScreenshot(1);
        ChapterElement cell = Object.Instantiate(Resources.Load<ChapterElement>("Prefabs/ChapterElement"));
        RawImage screenshot = Field<RawImage>(cell, "screenshotImage");

        cell.SetInfo(LevelManager.Instance.GetChapterByIndex(1));
        Assert.Equal("Chapter 1", Field<Text>(cell, "nameText").text);
        // An open chapter shows collected stars over its maximum, 10 levels × 3 = 30, and shows
        // the passed mark once every level is won.
        Assert.Equal("5/30", Field<Text>(cell, "starCountText").text);
        Assert.True(Field<Image>(cell, "passedImage").gameObject.activeSelf);
        Assert.False(Field<GameObject>(cell, "lockedObject").activeSelf);
        Assert.False(Field<Text>(cell, "lockedText").gameObject.activeInHierarchy);
        Assert.True(screenshot.gameObject.activeSelf);
        // The saved screenshot goes through LevelImageCache, so the cell shows the same texture
        // the cache returns for that path.
        Assert.Same(LevelImageCache.Instance.GetCachedImage(ImageUtil.GetScreenshotFilePath(true, 1)), screenshot.texture);

        // Chapter 2 needs 20 stars, so with 5 it is locked: the lock text reads 5/20, the star
        // count is hidden, and the screenshot is the bundled one of its first level, 11.
        cell.SetInfo(LevelManager.Instance.GetChapterByIndex(2));
        Assert.Equal("5/20", Field<Text>(cell, "lockedText").text);
        Assert.True(Field<GameObject>(cell, "lockedObject").activeSelf);
        Assert.False(Field<GameObject>(cell, "starObject").activeSelf);
        Assert.False(Field<Text>(cell, "starCountText").gameObject.activeInHierarchy);
        Assert.False(Field<Image>(cell, "passedImage").gameObject.activeSelf);
        Assert.True(screenshot.gameObject.activeSelf);
        Assert.Same(Resources.Load<Texture2D>("Screenshots/11"), screenshot.texture);

        // With the bundled image of chapter 12's first level moved away and no saved file, the
        // cell hides its screenshot and clears the texture; finally puts the file back so later
        // tests still find it.
        string bundled = Path.Combine(AppContext.BaseDirectory, "Resources", "Screenshots", "111.png");
        File.Move(bundled, bundled + ".away");
        try
        {
            cell.SetInfo(LevelManager.Instance.GetChapterByIndex(12));
            Assert.False(screenshot.gameObject.activeSelf);
            Assert.Null(screenshot.texture);
        }
        finally
        {
            File.Move(bundled + ".away", bundled);
        }
    }

    [Fact]
    public void ChapterCellInfoCountsPassedLevelsUpToTheAvailableOne()
    {
        // 20 stars open chapter 2 but not chapter 3, and levels up to 13 are won.
        GameRecord.SetStarsInLevel(1, 20);
        GameRecord.Win(13);

        ChapterCellInfo first = new ChapterCellInfo { Chapter = 1 };
        ChapterCellInfo second = new ChapterCellInfo { Chapter = 2 };
        ChapterCellInfo third = new ChapterCellInfo { Chapter = 3 };
        Assert.Equal("11-20", second.GetChapterName());
        Assert.Equal("10/10", first.GetPassedLevelText());
        // Chapter 2 counts levels 11, 12 and 13 as passed out of ten; chapter 3 counts none.
        Assert.Equal("3/10", second.GetPassedLevelText());
        Assert.Equal("0/10", third.GetPassedLevelText());
        Assert.True(first.IsPassed && !first.IsLocked);
        // A partly won, open chapter is neither passed nor locked.
        Assert.False(second.IsPassed || second.IsLocked);
        Assert.True(third.IsLocked);
    }

    [Fact]
    public void LevelCellShowsNumberStarsAndPassedScreenshotAndOnlyAnOpenOneStartsItsLevel()
    {
        // With level 3 won, level 4 is the next one open and level 5 is locked; screenshots are
        // saved for levels 3 and 4.
        GameRecord.Win(3);
        GameRecord.SetStarsInLevel(3, 2);
        SaveScreenshot(3);
        SaveScreenshot(4);
        LevelElement cell = Object.Instantiate(Resources.Load<LevelElement>("Prefabs/LevelElement"));
        RawImage screenshot = Field<RawImage>(cell, "screenshotImage");
        Transform stars = Field<RectTransform>(cell, "starContainer");
        Button button = Field<Button>(cell, "myButton");

        cell.SetLevelListInfo(new LevelCellInfo { Level = 3 });
        Assert.Equal("3", Field<Text>(cell, "levelText").text);
        Assert.False(Field<GameObject>(cell, "lockedImage").activeSelf);
        // Two of three stars: index 1 full, index 2 empty.
        Assert.Equal("star_full", StarSprite(stars, 1));
        Assert.Equal("star_empty", StarSprite(stars, 2));
        Assert.True(Field<Button>(cell, "gameCenter").gameObject.activeSelf);
        Assert.Same(LevelImageCache.Instance.GetCachedImage(ImageUtil.GetScreenshotFilePath(true, 3)), screenshot.texture);

        // Reused for a locked level, the cell keeps three star children, all empty. It also shows
        // the lock, hides gameCenter and takes the bundled screenshot, and clicking does nothing.
        cell.SetLevelListInfo(new LevelCellInfo { Level = 5 });
        Assert.Equal(3, stars.childCount);
        Assert.Equal("star_empty", StarSprite(stars, 0));
        Assert.True(Field<GameObject>(cell, "lockedImage").activeSelf);
        Assert.False(Field<Button>(cell, "gameCenter").gameObject.activeSelf);
        Assert.Same(Resources.Load<Texture2D>("Screenshots/5"), screenshot.texture);
        Assert.False(Host.Click(button));

        // Level 4 has a saved file but is not won, so the bundled image is shown; being open, its
        // click starts Level4 and makes it the current level.
        cell.SetLevelListInfo(new LevelCellInfo { Level = 4 });
        Assert.True(screenshot.gameObject.activeSelf);
        Assert.Same(Resources.Load<Texture2D>("Screenshots/4"), screenshot.texture);
        Assert.True(Host.Click(button));
        Assert.Equal("Level4", SceneManager.GetActiveScene().name);
        Assert.Equal(4, GameRecord.CurrentLevel);
    }

    [Fact]
    public void LevelCellInfoLocksLevelsOfAChapterTheStarsDoNotOpen()
    {
        // Winning level 10 passes chapter 1, but chapter 2 stays locked until 20 stars are
        // collected.
        GameRecord.Win(10);

        Assert.True(new LevelCellInfo { Level = 10 }.IsPassed);
        Assert.True(new LevelCellInfo { Level = 11 }.IsLocked);
        GameRecord.SetStarsInLevel(1, 20);
        Assert.False(new LevelCellInfo { Level = 11 }.IsLocked || new LevelCellInfo { Level = 11 }.IsPassed);
    }

    [Fact]
    public void LevelElementWrapperReparentsItsElementAndDetachesTheOneItDrops()
    {
        LevelElementWrapper first = new GameObject().AddComponent<LevelElementWrapper>();
        LevelElementWrapper second = new GameObject().AddComponent<LevelElementWrapper>();
        LevelElement a = Object.Instantiate(Resources.Load<LevelElement>("Prefabs/LevelElement"));
        LevelElement b = Object.Instantiate(Resources.Load<LevelElement>("Prefabs/LevelElement"));

        // Assigning an element parents it under the wrapper's transform.
        first.Element = a;
        Assert.Same(first.transform, a.transform.parent);
        first.Element = null;
        second.Element = a;
        Assert.Same(second.transform, a.transform.parent);
        // Replacing the element detaches the old one without destroying it: UnityEngine.Object's
        // == reports destroyed objects as null, and a is not.
        second.Element = b;
        Assert.Null(a.transform.parent);
        Assert.False(a == null);
        Assert.Same(second.transform, b.transform.parent);
    }
}
