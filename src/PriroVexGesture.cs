/// <summary>
/// Holds one gesture as its type, starting point and direction, all set together by the
/// constructor.
/// </summary>
public struct PriroVexGesture {
	public GestureType type;
	public UnityEngine.Vector2 start;
	public UnityEngine.Vector2 direction;
	
	
	public PriroVexGesture(GestureType type, UnityEngine.Vector2 start, UnityEngine.Vector2 direction) {
		this.type = type;
		this.start = start;
		this.direction = direction;
	}
}
