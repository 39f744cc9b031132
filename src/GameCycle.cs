using UnityEngine;

// The Game scene's class. That scene is another part of the game and not in this project: the menu
// only sets these flags before loading it.
public class GameCycle : MonoBehaviour {

    public static bool fromMenu;
    public static bool proBlockFlag;
}
