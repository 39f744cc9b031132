using UnityEngine;

// The Game scene's class: that scene is another part of the game, not in this project.
public class GameCycle : MonoBehaviour {

    public static bool fromMenu;
    public static bool proBlockFlag;
}
