/*
 * Switches scenes by name, updating and saving GameRecord progress before level loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneNavigator {

	public static void GoHome() {
		SceneManager.LoadScene("Home");
	}

	public static void GotoChapterList() {
		SceneManager.LoadScene("ChapterList");
	}

	public static void GotoLevelList(int chapterOrdinal = 0) {
		// A new chapter restarts at its first level, while the default 0 keeps the current chapter
		// and level.
		if(chapterOrdinal > 0 && chapterOrdinal != GameRecord.CurrentChapterOrdinal) {
			GameRecord.CurrentChapterOrdinal = chapterOrdinal;
			GameRecord.CurrentLevelOrdinal = 1;
		}
		SceneManager.LoadScene("LevelList");
	}

	public static void GotoLevel(int level) {
		// Levels outside 1 to 120 fall back to 1. The record is saved before loading, and the
		// scene name uses GetRealLevelId, not the raw number.
		if(level > 120 || level <= 0) {
			level = 1;
		}
		GameRecord.SetCurrentLevel(level);
		GameRecord.Save();
		SceneManager.LoadScene("Level" + GameRecord.GetRealLevelId(level));
	}

    public static void GotoChallengeLevel(int round)
    {
        if (round > 2 || round <= 0)
        {
            round = 1;
        }
        SceneManager.LoadScene("ChallengeLevel" + round);
    }

	public static void GoBack() {
		Reg.videoRecordStatus = false;
		Scene activeScene = SceneManager.GetActiveScene();
		// ChapterList and Settings go back to Home, LevelList goes to ChapterList, and any other
		// scene goes to the level list.
		if(activeScene.name.Equals("ChapterList") || activeScene.name.Equals("Settings")) {
			GoHome();
		} else if (activeScene.name.Equals("LevelList")) {
			GotoChapterList();
		} else {
			Reg.videoRecordStatus = false;
			GotoLevelList();
		}
	}
}
