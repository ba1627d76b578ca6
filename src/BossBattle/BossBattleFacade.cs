/*
 * Gives other scene code a static handle on the boss battle controller; Instance is whichever
 * BossBattleFacade ran Awake last.
 */
using UnityEngine;

namespace BossBattle
{
	public class BossBattleFacade : MonoBehaviour
	{
		[SerializeField]
		private BossBattleController _bossBattleController;

		private static BossBattleFacade _instance;

		void Awake()
		{
			_instance = this;
		}

		public static BossBattleFacade Instance
		{
			get { return _instance; }
		}

		public BossBattleController Controller
		{
			get { return _bossBattleController; }
		}
	}
}
