/*
 * Moves the player between the main road and a separate bonus road behind a white screen fade, and
 * swaps camera and lighting settings to match. Start registers the bonus track, keeps its index
 * and hides the level container. StartBonusMode saves the player's spline, spline position, track
 * part, camera clear flags, far plane, skybox and fog into the default fields, then applies the
 * bonus values and starts the crystal generator. EndBonusMode reads those same fields back, so it
 * relies on a StartBonusMode call having filled them first.
 */
using CytaVan;
using CytaVan.Core;
using BloomixQuest.Pathes;
using BloomixQuest.UI.Game;
using BloomixQuest.Game;
using Holoville.HOTween;
using UnityEngine;

public class BonusLevelController : DonDestroyMonoSingleton<BonusLevelController>
{
	[SerializeField] private Transform _bonusTrackParent;
	[SerializeField] private Material _skyBoxMaterial;
	[SerializeField] private BonusLevelCrystalGenerator _rabbit;
	[SerializeField] private GameObject _levelContainer;

	public int BonusTrackIndex;

	/// <summary>
	/// These defaults are written when bonus mode is entered and read back when it ends, so each
	/// pair holds the state from the most recent entry.
	/// </summary>
	private CameraClearFlags _defaultEnvClearFlags;
	private Material _defaultEnvSkybox;
	private float _defaultPosOnSpline;
	private Spline _defaultSpline;
	private int _defaultTrackOnRoadPart;
	private float _defaultCameraFarPlane;
	private bool _defaultFOGState;

	private CampaignHUDController _hudController;

	private void Start ()
	{
		_hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
		// The returned index is kept so that SetPlayerOnBonusRoad can make this road current
		// through SetCurrentRoadIndex.
		BonusTrackIndex = TrackManager.Instance().FillRoadDescriptions(_bonusTrackParent, true);

		_levelContainer.SetActive(false);
	}

	public void StartBonusMode()
	{
		GameUtils.FadeTextureInOut(_hudController.View.fadeTexture, Color.white, 0.2f, 0.5f,
			delegate
			{
				// The swap runs inside the fade callback so the change happens while the screen is
				// covered. The player is placed before the generator starts because Go reads the
				// animator's new spline and position.
				_levelContainer.SetActive(true);
				_hudController.View.PanelInGame.View.FlightBar.SetActive(false);

				SetPlayerOnBonusRoad();
				SetEnvironment();

				_rabbit.Go();
			});
	}

	public void EndBonusMode()
	{
		GameUtils.FadeTextureInOut(_hudController.View.fadeTexture, Color.white, 0.2f, 0.5f,
			delegate
			{
				SetPlayerOnMainRoad();
				RevertEnvironment();

				_rabbit.Stop();

				_levelContainer.SetActive(false);
				_hudController.View.PanelInGame.View.FlightBar.SetActive(true);
			},
			delegate
			{

			});
	}

	private void SetPlayerOnBonusRoad()
	{
		var player = CommonFacade.Instance.View.PlayerController;
		var animator = player.View.PlayerSplineAnimator;

		// These are captured before SetNewSpline below replaces them.
		_defaultPosOnSpline = animator.PosOnSpline;
		_defaultSpline = animator.currentSpline;
		_defaultTrackOnRoadPart = player.Model.CurrentPlayerTrackOnRoadPart;

		TrackManager.Instance().SetCurrentRoadIndex(BonusLevelController.Instance.BonusTrackIndex);

		// This runs after SetCurrentRoadIndex, so description 0 is looked up once the bonus road
		// index is current.
		animator.SetNewSpline(TrackManager.Instance().GetTrackDescripton(0).resultSpline, 0, WrapMode.Once);
		// The start point on the bonus spline is random, drawn from 0 up to 0.76.
		animator.PosOnSpline = Random.Range(0f, 0.76f);
		player.Model.CurrentPlayerTrackOnRoadPart = 1;
		// The horizontal pivot is set from the description's position entry for part 1, the value
		// assigned just above.
		player.View.PivotHorizontal.localPosition =
			TrackManager.Instance().GetTrackDescripton(animator.currentSpline).localPos[player.Model.CurrentPlayerTrackOnRoadPart];
	}

	private void SetEnvironment()
	{
		Camera camera = CommonFacade.Instance.View.CameraController.View.PlayerCamera.GetCamera(); 
		// The current camera and render values are stored before they are overwritten, so
		// RevertEnvironment can restore them.
		_defaultEnvClearFlags = camera.clearFlags;
		_defaultCameraFarPlane = camera.farClipPlane;
		_defaultEnvSkybox = RenderSettings.skybox;
		_defaultFOGState = RenderSettings.fog;

		camera.clearFlags = CameraClearFlags.Skybox;
		camera.farClipPlane = 1000f;

		RenderSettings.fog = false;
		RenderSettings.skybox = _skyBoxMaterial;

		// This refreshes environment lighting so it matches the new skybox and fog settings.
		DynamicGI.UpdateEnvironment();
	}

	private void SetPlayerOnMainRoad()
	{
		var _cachedPlayer = CommonFacade.Instance.View.PlayerController;
		var animator = _cachedPlayer.View.PlayerSplineAnimator;

		// The road index is reset to 0 rather than to a saved value.
		TrackManager.Instance().SetCurrentRoadIndex(0);

		animator.SetNewSpline(_defaultSpline, 0, WrapMode.Once);
		animator.PosOnSpline = _defaultPosOnSpline;
		_cachedPlayer.Model.CurrentPlayerTrackOnRoadPart = _defaultTrackOnRoadPart;
		_cachedPlayer.View.PivotHorizontal.localPosition =
			TrackManager.Instance().GetTrackDescripton(animator.currentSpline).localPos[_defaultTrackOnRoadPart];

		// Collision starts here as a 1.5 second sequence. The player stops, swipes are blocked,
		// the renderer is hidden and the camera plays "collide". After 0.5 s the vertical pivot
		// starts 4 units up and eases to zero over 1 s, and OutOfPortal runs. After another 1 s
		// the player runs again.
		_cachedPlayer.Model.IsRun = false;
		_cachedPlayer.Model.IsCollide = true;

		animator.Speed = 0;

		CommonFacade.Instance.View.InputController.SwipeBlocked = true;
		_cachedPlayer.View.Builder.TurnRenderer(false);
		CommonFacade.Instance.View.CameraController.View.CameraAnimator.SetTrigger("collide");

		StartCoroutine(GameUtils.Waiting(0.5f,
			delegate
			{
				_cachedPlayer.View.PivotVertical.transform.localPosition = Vector3.up * 4f;
				HOTween.To(_cachedPlayer.View.PivotVertical.transform, 1f, new TweenParms().
					Prop("localPosition", Vector3.zero).
					Ease(EaseType.EaseOutExpo));
				_cachedPlayer.View.Builder.TurnRenderer(true);
				_cachedPlayer.OutOfPortal();
				StartCoroutine(GameUtils.Waiting(1f,
					delegate
					{
						_cachedPlayer.Run();

						CommonFacade.Instance.View.InputController.SwipeBlocked = false;
						_cachedPlayer.Model.IsRun = true;
						_cachedPlayer.Model.IsCollide = false;
					})
				);
			})
		);
	}

	private void RevertEnvironment()
	{
		Camera camera = CommonFacade.Instance.View.CameraController.View.PlayerCamera.GetCamera();
		camera.clearFlags = _defaultEnvClearFlags;
		camera.farClipPlane = _defaultCameraFarPlane;

		RenderSettings.fog = _defaultFOGState;
		RenderSettings.skybox = _defaultEnvSkybox;

		// Lighting is refreshed again so it matches the restored skybox and fog.
		DynamicGI.UpdateEnvironment();
	}
}
