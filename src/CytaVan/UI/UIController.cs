using UnityEngine;

namespace CytaVan.UI
{
	/// <summary>
	/// Base controller that drives the view on its own GameObject (or below it) and passes Unity's
	/// Awake, Start, OnEnable, OnDisable and OnDestroy on to overridable hooks. View is looked up
	/// on first use, so a subclass with its own Awake can still reach it.
	/// </summary>
	public abstract class UIController<TView> : MonoBehaviour where TView : UIView
	{
		private TView _view;

		public UIController()
		{
		}

		public TView View
		{
			get
			{
				if (_view == null)
				{
					_view = GetComponent<TView>();
					if (_view == null)
						_view = GetComponentInChildren<TView>(true);
				}
				return _view;
			}
		}

		#region <<LifeCycle>>

		protected virtual void OnCreate()
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void _OnEnable()
		{
		}

		protected virtual void _OnDisable()
		{
		}

		protected virtual void OnReleaseResource()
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

		void OnEnable()
		{
			_OnEnable();
		}

		void OnDisable()
		{
			_OnDisable();
		}

		void OnDestroy()
		{
			OnReleaseResource();
		}

		#endregion
	}
}
