using UnityEngine;

namespace CytaVan.Core
{
	/// <summary>
	/// MonoBehaviour with a cached Transform that passes Awake, Start and Update on to overridable
	/// hooks.
	/// </summary>
	public abstract class BaseMonoBehaviour : MonoBehaviour
	{
		private Transform _transform;

		public Transform Transform
		{
			get
			{
				if (_transform == null)
					_transform = transform;
				return _transform;
			}
		}

		protected virtual void OnCreate()
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		void Awake()
		{
			OnCreate();
		}

		void Start()
		{
			OnStart();
		}

		void Update()
		{
			OnUpdate();
		}
	}
}
