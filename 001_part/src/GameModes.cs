/// <summary>
/// GlobalOption.gameMode values named by the code; the other modes are written as plain numbers.
/// </summary>
public enum GameModes {
	PVE = 0,
}
