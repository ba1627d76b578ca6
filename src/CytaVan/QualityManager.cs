/*
 * Picks a graphics quality tier from the hardware and screen height, then applies it to Unity's
 * quality level and to the shader LOD limits. A single instance registers itself in Awake. Either
 * Initialize method then fetches the required ShaderDatabase, detects the tier and applies it.
 */
using UnityEngine;

namespace CytaVan
{
	[RequireComponent (typeof(ShaderDatabase))]
	public class QualityManager : MonoBehaviour
	{
		// Preloaded Shaders so we can keep a pointer to them forever and don't
		// have them stripped in the build
		private ShaderDatabase _shaderDatabase;
		private static QualityManager _instance;
		public Quality currentQuality = Quality.Fantastic;
		
		public static QualityManager Instance()
		{
			return _instance;
		}


		private void Awake()
		{
			// A second instance destroys its whole GameObject and keeps the first one as
			// _instance.
			if (_instance == null)
			{
				_instance = this;
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.Quality, "QualityManager::Awake There can be only one!");	
				Destroy(this.gameObject);
			}
		}
		
		public void InitializeStandardGraphic()
		{
			CommonInitialize ();
		}
		
		private void CommonInitialize()
		{
			_shaderDatabase = GetComponent<ShaderDatabase>();
			DetectQuality();
			SetQuality(currentQuality);
		}
		
		private void DetectQuality()
		{
			QualitySettings.antiAliasing = 0;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			int shaderLevels = SystemInfo.graphicsShaderLevel;
			int graphicMemory = SystemInfo.graphicsMemorySize;
			int processorCount = SystemInfo.processorCount;
			
			// Strong devices need at least 256 MB of graphics memory, four or more cores and
			// shader level 20 or higher. A screen at least 1950 high matches no branch and keeps
			// the current value, which is Fantastic unless changed in the inspector. For example,
			// a weaker device with height 1000 gets Simple.
			if (graphicMemory >= 256 && processorCount > 3 && shaderLevels >= 20)
			{
				if (Screen.height < 1280) currentQuality = Quality.Fantastic;
				else if (Screen.height < 1950) currentQuality = Quality.Beautiful;
			}
			else
			{
				if (Screen.height < 480) currentQuality = Quality.Good; // w480
				else if (Screen.height < 910) currentQuality = Quality.Good; // w720
				else if (Screen.height < 1040) currentQuality = Quality.Simple; // w768
				else if (Screen.height < 1290) currentQuality = Quality.Simple; // w854
				else if (Screen.height < 1950) currentQuality = Quality.Fast; //  w1080
			}
			
			MonoLog.Log(MonoLog.Channel.Quality, "DrareTec: Autodetected quality: " + currentQuality);
		}

		private void SetQuality(Quality q)
		{
			MonoLog.Log(MonoLog.Channel.Quality, "DrareTec: Set global shader LOD to: " + q);
			
			// Each listed shader is capped at the tier's integer value as its LOD.
			for (int i = 0 ; i < _shaderDatabase.Shaders.Length; i++)
				_shaderDatabase.Shaders[i].maximumLOD = (int) q;

			int unityQuality = 0;
			// Tiers map to Unity quality indices 0 to 4, and only Fantastic raises the global
			// shader LOD cap to 600.
			switch (q)
			{
				case Quality.Fast:
					unityQuality = 0;
					Shader.globalMaximumLOD = 200;
					break;

				case Quality.Simple:
					unityQuality = 1;
					Shader.globalMaximumLOD = 200;
					break;

				case Quality.Good:
					unityQuality = 2;
					Shader.globalMaximumLOD = 200;
					break;

				case Quality.Beautiful:
					unityQuality = 3;
					Shader.globalMaximumLOD = 200;
					break;

				case Quality.Fantastic:
					unityQuality = 4;
					Shader.globalMaximumLOD = 600;
					break;
			}

			QualitySettings.SetQualityLevel(unityQuality);
		}


		/// <summary>
		/// Switches to the HD graphics setup.
		/// </summary>
		public void InitializeHDGraphic(AssetBundle bundle)
		{
			MonoLog.Log(MonoLog.Channel.All, "Switching to HD atlases");
			CommonInitialize ();
		}
		
		/// <summary>
		/// Always reports HD.
		/// </summary>
		public static bool IsHDGraphic()
		{
			return true;
		}
	}
}
