/*
 * A typed publish/subscribe system in which each event type T keeps its subscribers in a static
 * delegate on EventBase<T>. Events offers immediate dispatch through CallSync and deferred
 * dispatch, where Call queues the object and Events.Update dispatches it. Update swaps the two
 * lists before iterating, so events queued by handlers during dispatch land in the other list and
 * run on the next Update instead of changing the list being walked.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using UnityEngine;

using CytaVan;

public class Events
{
	
	private static List<EventBaseParent> execList = new List<EventBaseParent>();
	private static List<EventBaseParent> backList = new List<EventBaseParent>();

    public static void Subscribe<T>(EventDelegate<T> del) where T : EventBase<T>
	{ 
		EventBase<T>.Subscribe(del);
	}
	
    public static void Unsubscribe<T>(EventDelegate<T> del) where T : EventBase<T>
	{ 
		EventBase<T>.Unsubscribe(del);
	}

    public static void Call<T>(T eventObject) where T : EventBase<T>
    {
        Events.execList.Add(eventObject);
    }
	
    public static void CallSync<T>(T eventObject) where T : EventBase<T>
    {
        eventObject.CallSync();
    }

    public static void Update()
    {
        List<EventBaseParent> tmp = Events.execList;
        Events.execList = Events.backList;
        Events.backList = tmp;

		foreach(EventBaseParent eventObject in Events.backList)
        {
            eventObject.CallSync();
        }

        Events.backList.Clear();
    }
	
	public delegate void EventDelegate<T>(T eventObject) where T : EventBase<T>;
}

public abstract class EventBaseParent
{
	/// <summary>
	/// A single one-slot argument array shared by every EventBase&lt;T&gt; type and reused for each
	/// reflective invocation, so no array is allocated per call.
	/// </summary>
	protected static object[] objectArrayForOptimization = new object[1];

	public abstract void CallSync();
};

public class EventBase<T> : EventBaseParent where T : EventBase<T>
{
    private static int LockCount = 0;
	
	static Events.EventDelegate<T> events = null;

    override public void CallSync()
	{

	}

    static public void Subscribe(Events.EventDelegate<T> del)
	{
        // Delegate equality compares whole invocation lists, so this only skips a duplicate when
        // the stored delegate is exactly that one handler.
        if (events != null && events.Equals(del)) return;
		
		events += del;
	}
	
    static public void Unsubscribe(Events.EventDelegate<T> del)
	{
		events -= del;
	}
	
	void MakeCall()
	{		
		LockCount++;
		// Each handler is invoked separately inside its own try/catch, so a throwing subscriber is
		// logged and the remaining ones still run.
		foreach(Delegate invocationEvent in events.GetInvocationList())
		{
			objectArrayForOptimization[0] = this;
			try
			{
				invocationEvent.Method.Invoke(invocationEvent.Target, objectArrayForOptimization);
			}
			catch (TargetInvocationException ex)
			{
				// Reflection wraps handler exceptions in TargetInvocationException, so the inner
				// exception carries the handler's real message and the method that threw it.
				Debug.LogError("EventSystem. Exception \"" + ex.InnerException.Message + "\" occurs in invocation event \"" + invocationEvent.Method.Name + "\" for \"" + invocationEvent.Target.GetType().Name + "\". " +
					"Exception occurs in function \"" + ex.InnerException.TargetSite.Name + "\" in \"" + ex.InnerException.TargetSite.DeclaringType + "\".");

			}
			catch (Exception ex)
			{
				Debug.LogError("EventSystem. Exception in subscriber invoke: " + ex.Message + System.Environment.NewLine + ex.StackTrace);
			}
		}
		LockCount--;
	}
};
