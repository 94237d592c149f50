/// <summary>
/// Shares game state between scripts in one instance, which the Instance getter makes on first read
/// and returns on every later read.
/// </summary>
public class GameManager {
    static GameManager instance;
    public float filling;
    public int barCount;
    public bool endLevelLoadContainer;
    public bool win, gameover;
    public int Counter;
    public bool tag;

    public static GameManager Instance {
        get {
            if (instance == null) {
                instance = new GameManager();
            }
            return instance;
        }
    }
}
