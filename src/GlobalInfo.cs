/// <summary>
/// Holds shared game constants (design resolution, saved-score keys, level and timing limits, board
/// and grid sizes) plus mutable static fields for the current game mode and level.
/// </summary>
public class GlobalInfo
{
    public const float Design_Width = 750;
    public const float Design_Heigh = 1334;

    public const string KEY_Endless_HISCORE = "endless_hiScore";
    public const string KEY_Stage_CurLevel = "stage_curLevel";

    public const int SpecialInterval = 12;
    public const int LevelCount = 64;
    public const float StageTime = 150;

    public const int BoardLen = 4;
    public const float BoardA = .46f;
    /// <summary>
    /// With BoardA .46, BoardLen 4 and GridHeight 10 this is .46*4*2/8*0.85, about 0.391; C# allows
    /// using GridHeight before its declaration here.
    /// </summary>
    public const float confirmDistance = BoardA * BoardLen * 2 / (GridHeight - 2) * 0.85f;

    public const int GridWidth = 8;
    public const int GridHeight = 10;

    public static GameMode currentMode = GameMode.Endless;
    public static LevelInfo currentLevel = new LevelInfo();
}
