namespace HutongGames.PlayMaker.MyActions
{
	/// <summary>
	/// The camera property a ChangePropertiesTask moves: clip planes and field of view of the
	/// player camera, or the global fog distances.
	/// </summary>
	public enum CameraProperties
	{
		fieldOfView,
		nearPlane,
		farPlane,
		fogStart,
		fogEnd
	}
}
