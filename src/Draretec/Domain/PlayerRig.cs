using System;
using System.Collections.Generic;

namespace Draretec.Domain
{
	/// <summary>
	/// One part of the player's model: the mesh named meshName inside the model at fbxPath, drawn
	/// with the listed materials.
	/// </summary>
	[Serializable]
	public class PlayerRig
	{
		public string fbxPath;
		public string meshName;
		public List<string> materialsNames = new List<string>();
	}
}
