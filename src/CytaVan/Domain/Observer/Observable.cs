/*
 * Keeps a list of observers and calls each one on Notify. Notify also sets Commited to false, and
 * removals made while it is false are queued and applied at the end of the next Notify, so the
 * list does not shrink during a pass. CommitAndNotify runs Notify and then sets Commited back to
 * true.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CytaVan.Domain.Observer {

	public class Observable {

		private List<IObserver> _observers;
		private bool _commited;
		private List<IObserver> _removeObservers;

		[JsonIgnore]
		public bool Commited {
			get { return _commited; }
		}

		public Observable() {
		    _observers = new List<IObserver>();
			_removeObservers = new List<IObserver>();
			_commited = true;
		}

		public void AddObserver(IObserver observer) {
			// The Contains check keeps duplicates out, so each observer is called once per pass.
			if (!_observers.Contains(observer)) 
				_observers.Add(observer);
		}

		public void RemoveObserver(IObserver observer) {
			if (_observers.Contains(observer))
				if (_commited) {
					_observers.Remove(observer);
				} else {
					_removeObservers.Add(observer);
				}
		}

		public void Commit() {
			_commited = true;
		}

		public void Notify() {
			_commited = false;
		    // Count is read again on every pass, so observers added during notification are called
		    // in the same loop.
		    for(int i = 0; i < _observers.Count; i++) {
                _observers[i].OnObjectChanged(this);
            }
			OnRemoveObserver();
		}

		private void OnRemoveObserver() {
			if (_removeObservers.Count > 0) {
				foreach(IObserver observer in _removeObservers) {
					if (_observers.Contains(observer))
						_observers.Remove(observer);
				}
				_removeObservers.Clear();
			}
		}

		public void CommitAndNotify() {
			Notify();
			Commit();
		}

	}

}
