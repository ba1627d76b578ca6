/*
 * Observer contract: OnObjectChanged receives the changed observable as an untyped object.
 */
using System;
using UnityEngine;

namespace CytaVan.Domain.Observer
{
    public interface IObserver
    {
        void OnObjectChanged(object observable);
    }
}
