/*
 * Animates camera and fog settings, either when the player enters or through IAction.ActionLogic.
 * Each entry in taskList starts its own coroutine that lerps one value from its current reading to
 * targetValue over targetTime. The value is the player camera's field of view, near or far clip
 * plane, or the scene-wide fog start or end distance. Tasks run concurrently, and start values are
 * sampled when ActionLogic runs.
 */
using BloomixQuest.Constants;
using UnityEngine;
using CytaVan;
using CameraProperties = HutongGames.PlayMaker.MyActions.CameraProperties;

[RequireComponent(typeof(Collider))]
public class TriggerChangeCameraProperties : MonoBehaviour, IAction
{
	public ChangePropertiesTask[] taskList;

	void OnTriggerEnter (Collider other) 
	{
		if(other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0) {
			return;
		}

		ActionLogic();
	}
	
	public void ActionLogic()
	{
		// An empty task list does nothing.
		if(taskList.Length > 0) {
			PlanningTask();
		}
	}

	private void PlanningTask()
	{
		// The camera is fetched once, and all the closures below write to that same instance.
		Camera _camera = CommonFacade.Instance.View.CameraController.View.PlayerCamera.GetCamera();
		for(int i = 0; i < taskList.Length; i++) {
			// A cameraProperties value outside these five cases is ignored.
			switch(taskList[i].cameraProperties) {
				case CameraProperties.fieldOfView:
					// Locals in all switch sections share one scope, hence the numbered names.
					// Each lambda captures the start, time and target of its own task.
					float _startValue = _camera.fieldOfView;
					float _targetTime = taskList[i].targetTime;
					float _targetValue = taskList[i].targetValue;
					StartCoroutine(GameUtils.WaitingAndUpdate(_targetTime, null, null, (float targetTime, float expiredTime, float deltaTime) =>
					                                          {
									// The fraction expiredTime/targetTime drives the Lerp, which
									// clamps it to 0..1. For example, 60 to 90 over 2 s gives 67.5
									// at 0.5 s.
									_camera.fieldOfView = Mathf.Lerp(_startValue, _targetValue, expiredTime / targetTime);									
									}));
					break;
				case CameraProperties.nearPlane:
					float _startValue_1 = _camera.nearClipPlane;
					float _targetTime_1 = taskList[i].targetTime;
					float _targetValue_1 = taskList[i].targetValue;
					StartCoroutine(GameUtils.WaitingAndUpdate(_targetTime_1, null, null, (float targetTime, float expiredTime, float deltaTime) =>
					                                          {
						_camera.nearClipPlane = Mathf.Lerp(_startValue_1, _targetValue_1, expiredTime / targetTime);
					}));
					break;
				case CameraProperties.farPlane:
					float _startValue_2 = _camera.farClipPlane;
					float _targetTime_2 = taskList[i].targetTime;
					float _targetValue_2 = taskList[i].targetValue;
					StartCoroutine(GameUtils.WaitingAndUpdate(_targetTime_2, null, null, (float targetTime, float expiredTime, float deltaTime) =>
					                                          {
						_camera.farClipPlane = Mathf.Lerp(_startValue_2, _targetValue_2, expiredTime / targetTime);
					}));
					break;
				case CameraProperties.fogStart:
					// RenderSettings is scene-global, so fog changes affect every camera, not just
					// the player camera.
					float _startValue_3 = RenderSettings.fogStartDistance;
					float _targetTime_3 = taskList[i].targetTime;
					float _targetValue_3 = taskList[i].targetValue;
					StartCoroutine(GameUtils.WaitingAndUpdate(_targetTime_3, null, null, (float targetTime, float expiredTime, float deltaTime) =>
					                                          {
						RenderSettings.fogStartDistance = Mathf.Lerp(_startValue_3, _targetValue_3, expiredTime / targetTime);
					}));
					break;
				case CameraProperties.fogEnd:
					float _startValue_4 = RenderSettings.fogEndDistance;
					float _targetTime_4 = taskList[i].targetTime;
					float _targetValue_4 = taskList[i].targetValue;
					StartCoroutine(GameUtils.WaitingAndUpdate(_targetTime_4, null, null, (float targetTime, float expiredTime, float deltaTime) =>
					                                          {
						RenderSettings.fogEndDistance = Mathf.Lerp(_startValue_4, _targetValue_4, expiredTime / targetTime);
					}));
					break;
			}
		}
	}

}
