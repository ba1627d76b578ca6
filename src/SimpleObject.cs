/*
 * Runs arrays of IAction components at lifecycle points: Awake, OnEnable, Start, OnDisable and
 * OnDestroy, plus the OnSpawned and OnDespawned messages. Each handler walks its array in order
 * and calls ActionLogic on entries that implement IAction. Other components are skipped silently,
 * and null slots are logged as errors. OnEnable also starts a coroutine that runs
 * actionAfter3Frames after three end-of-frame waits, and OnDisable stops it. On first activation
 * Unity calls Awake, then OnEnable, then Start, so the arrays fire in that order.
 */
using UnityEngine;
using System.Collections;
using BloomixQuest.Constants;
using BloomixQuest.Pathes;

public class SimpleObject : MonoBehaviour
{
	public Component[] actionOnEnable;
	public Component[] actionAwake;
	public Component[] actionStart;
	public Component[] actionOnDisable;
	public Component[] actionOnDestroy;
	public Component[] actionOnSpawned;
	public Component[] actionOnDeSpawned;
	public Component[] actionAfter3Frames;

	void OnEnable()
	{
		if(actionOnEnable.Length > 0) {
			for(int i = 0; i < actionOnEnable.Length; i++) {
				if(actionOnEnable[i] != null) {
					// A component that does not implement IAction yields null here and is skipped
					// without a log, unlike an empty slot.
					IAction action = actionOnEnable[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::OnEnable Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}
		// It is started by name so the string StopCoroutine in OnDisable can find it. Each enable
		// starts a fresh run.
		StartCoroutine("Wait3Frames");
	}
	
	void Awake()
	{
		// Awake runs once per instance, before the first OnEnable, so these actions precede
		// actionOnEnable.
		if(actionAwake.Length > 0) {
			for(int i = 0; i < actionAwake.Length; i++) {
				if(actionAwake[i] != null) {
					IAction action = actionAwake[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::Awake Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}	
	}
	
	void Start()
	{
		if(actionStart.Length > 0) {
			for(int i = 0; i < actionStart.Length; i++) {
				if(actionStart[i] != null) {
					IAction action = actionStart[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::Start Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}		
	}
	
	void OnDisable()
	{
		if(actionOnDisable.Length > 0) {
			for(int i = 0; i < actionOnDisable.Length; i++) {
				if(actionOnDisable[i] != null) {
					IAction action = actionOnDisable[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::OnDisable Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}	
		// Stops every Wait3Frames run on this behaviour, so actionAfter3Frames fire only if the
		// object stays enabled through all three waits.
		StopCoroutine("Wait3Frames");
	}

	void OnDestroy()
	{
		if(actionOnDestroy.Length > 0) {
			for(int i = 0; i < actionOnDestroy.Length; i++) {
				if(actionOnDestroy[i] != null) {
					IAction action = actionOnDestroy[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::OnDestroy Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}	
	}

	/// <summary>
	/// This is not a Unity lifecycle callback. It runs only when something sends the OnSpawned
	/// message to this object, and likewise for OnDespawned.
	/// </summary>
	void OnSpawned()
	{
		if(actionOnSpawned.Length > 0) {
			for(int i = 0; i < actionOnSpawned.Length; i++) {
				if(actionOnSpawned[i] != null) {
					IAction action = actionOnSpawned[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::OnSpawned Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}	
	}

	void OnDespawned()
	{
		if(actionOnDeSpawned.Length > 0) {
			for(int i = 0; i < actionOnDeSpawned.Length; i++) {
				if(actionOnDeSpawned[i] != null) {
					IAction action = actionOnDeSpawned[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::OnDespawned Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}	
	}

	IEnumerator Wait3Frames()
	{
		// The first wait resumes at the end of the enabling frame, so the three waits span that
		// frame and the next two.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		if(actionAfter3Frames.Length > 0) {
			for(int i = 0; i < actionAfter3Frames.Length; i++) {
				if(actionAfter3Frames[i] != null) {
					IAction action = actionAfter3Frames[i] as IAction;
					if(action != null) {
						action.ActionLogic();
					}
				}
				else {
					MonoLog.LogError(MonoLog.Channel.Core, "SimpleObject::Wait3Frames Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());				
				}
			}
		}
	}
}
