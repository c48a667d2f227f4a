/// <summary>
/// Constant names of the four scenes: home, loading, play and map.
/// </summary>
public struct SceneName
{
	//应用场景
	public const string home = "homeScene"; 
	//加载场景
	public const string loading = "loadingScene";
	//游戏场景
	public const string play = "playScene"; 
	//地图场景
	public const string map = "mapScene";
}
