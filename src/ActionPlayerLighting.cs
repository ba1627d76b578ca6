/*
 * Fades the player's light to a preset intensity and color when the action fires. ActionLogic
 * takes the targets from the serialized preset, copies the light's present values into the public
 * Current fields and starts a HOTween tween on those fields by name over _changingTime seconds.
 * Update copies the fields onto the light each frame between the tween's start and completion
 * callbacks.
 */
using Holoville.HOTween;
using UnityEngine;

	public class ActionPlayerLighting : MonoBehaviour,IAction
	{
		public enum LightingType
		{
			None                   = 0,
			AlfeaCorridors         = 1,
			AlfeaLibrary           = 2,
			AlfeaOutdoor           = 3,
			AlfeaDarkMaze          = 4,
			ForestOutdoor          = 5,
			DominoGenericCorrigors = 6,
		}

		[SerializeField] 
		private LightingType _newLightingType;

		private float _targetIntesity;
		private Color _targetColor;
		
		[SerializeField] 
		private float _changingTime = 5;

		[HideInInspector]
		public float CurrentIntesity;
		[HideInInspector] 
		public Color CurrentColor;

		/// <summary>
		/// True only while the tween runs, so Update leaves the light alone at other times.
		/// </summary>
		private bool _isActivated;
		
		private void Start()
		{
		}

		private void Update()
		{
			if(!_isActivated)
				return;
			CommonFacade.Instance.View.PlayerController.View.Light.intensity = CurrentIntesity;
			CommonFacade.Instance.View.PlayerController.View.Light.color = CurrentColor;
		}

		public void ActionLogic()
		{
			// LightingType.None matches no case, so the targets keep the values from the previous
			// call, or their defaults if there was none.
			switch (_newLightingType)
			{
				case LightingType.AlfeaCorridors:
					_targetIntesity = 1.2f;
					_targetColor = new Color(1.0f, 1.0f, 1.0f);
					break;
				case LightingType.AlfeaDarkMaze:
					_targetIntesity = 1.6f;
					_targetColor = new Color(0.721f, 0.674f, 0.9f);
					break;

				case LightingType.AlfeaLibrary:
					_targetIntesity = 1.6f;
					_targetColor = new Color(0.82f, 0.72f, 0.78f);
					break;

				case LightingType.AlfeaOutdoor:
					_targetIntesity = 1.2f;
					_targetColor = new Color(1f, 1.0f, 1f);
					break;

				case LightingType.ForestOutdoor:
					_targetIntesity = 1.5f;
					_targetColor = new Color(1f, 1.0f, 1.0f);
					break;

				case LightingType.DominoGenericCorrigors:
					_targetIntesity = 1.2f;
					_targetColor = new Color(1.0f, 0.9f, 0.9f);
					break;
			}

			CurrentColor = CommonFacade.Instance.View.PlayerController.View.Light.color;
			CurrentIntesity = CommonFacade.Instance.View.PlayerController.View.Light.intensity;
			
			TweenParms parms = new TweenParms();
			// HOTween finds these properties by name, so renaming CurrentIntesity or CurrentColor
			// stops the fade from reaching the light.
			parms.Prop("CurrentIntesity", _targetIntesity);
			parms.Prop("CurrentColor", _targetColor);
			parms.OnStart(() =>
			{
				_isActivated = true;
			});
			
			parms.OnComplete(() =>
			{
				_isActivated = false;
			});
			
			HOTween.To(this, _changingTime, parms );
		}
	}
