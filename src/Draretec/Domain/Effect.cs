namespace Draretec.Domain
{
	/// <summary>
	/// A named particle effect of a character; path is the prefab name under the effects folder.
	/// </summary>
	public class Effect
	{
		public string name = string.Empty;
		public string path = string.Empty;
	}
}
