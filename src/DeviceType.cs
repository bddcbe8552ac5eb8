/// <summary>
/// Device class; the lower-cased name is sent to the server.
/// </summary>
public enum DeviceType
{
	iOS,
	android,
	Normal
}
