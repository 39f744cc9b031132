/// <summary>
/// Holds a level number, as built by PlayerPrefsManager.GetLevel.
/// </summary>
public class Level {
    public int level;
}
