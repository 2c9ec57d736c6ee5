using UnityEngine;

/// <summary>
/// A level's icon on the world map; its click shows the level's popup with its saved state.
/// </summary>
public class LevelIconScript : MonoBehaviour {
    public string levelNumber;

    public void levelIconClicked() {
        // 1-1 is always open; any other level opens when the level before it is won.
        bool isLevelLocked = !levelNumber.Equals("1-1") && PlayerPrefs.GetInt(Constants.LEVEL_OPEN + levelNumber) != 1;
        WorldMapController.instance.levelClicked(levelNumber, isLevelLocked, PlayerPrefs.GetInt(Constants.LEVEL_SCORE + levelNumber));
    }
}
