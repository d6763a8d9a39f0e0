/// <summary>
/// Keys of the server's replies that more than one screen reads.
/// </summary>
public class ProtocolStr {
	// 1 when the player is somebody's captive (occupy_data), as each slot's "id_is_slave" tells it.
	public const string GRAB_IS_SLAVE = "id_is_slave";
}
