/// <summary>
/// The game's state, shared by the scenes.
/// </summary>
public static class GlobalData {

	public static bool isInPopUp;
	public static bool isInGamePlay;
	public static bool isInTutorial;
	public static bool isInPause;
	public static bool isInGameOver;
}
