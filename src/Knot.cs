/*
 * Serializable spline control point. A distanceFromStart of -1 marks the distance as unset, and
 * Invalidate puts that marker back.
 */
using System;
using UnityEngine;

[Serializable]
public class Knot
{
    public Vector3 position;
    
    public float distanceFromStart = -1;
    public CatmullRomSpline.SubKnot[] subKnots = new CatmullRomSpline.SubKnot[11];

    public Knot(Vector3 position)
    {
        this.position = position;
    }

    public void Invalidate()
    {
        distanceFromStart = -1;
    }
}
