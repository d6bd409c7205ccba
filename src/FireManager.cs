/*
 * Keeps the scene's FlammableObject components in an array and answers proximity questions about a
 * point. An object counts as near when its collider's bounds centre lies within the radius and a
 * ray from the point to that centre hits nothing on the Wall, Building or Door layers. The
 * constructor raises a static event so listeners receive the new instance. After CleanUp nulls the
 * array, the queries return null, false or nothing until the array is set again.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

//this script checks for nearby fires and neighboring flammables

public class FireManager : IManager
{
    public static event System.Action<FireManager> FireManagerCreated = a => { };
    /// <summary>
    /// The field initializer runs before the constructor body, so the array is already filled when
    /// FireManagerCreated fires.
    /// </summary>
    public FlammableObject[] FlammableObjects = Object.FindObjectsOfType<FlammableObject>();
  
    public FireManager()
    {
        FireManagerCreated( this );
    }

    /// <summary>
    /// Bit mask of the three named layers. Only colliders on these layers block reachability in the
    /// raycasts below.
    /// </summary>
    private static readonly int BlockingLayers = (1 << LayerMask.NameToLayer("Wall")) |
                                                 (1 << LayerMask.NameToLayer("Building")) |
                                                 (1 << LayerMask.NameToLayer("Door"));

    public List<FlammableObject> GetFiresNearPosition(Vector3 pos, float radius = 20f)
    {
        if (FlammableObjects == null)
            return null;
        var rtn = new List<FlammableObject>();
        for (var i = 0; i < FlammableObjects.Length; i++)
        {
            var flObject = FlammableObjects[i];
            // Burning is not required here; any reachable object with positive mass is returned.
            if (IsFlammableObjectReachable(flObject, pos, radius) && flObject.Mass > 0)
                rtn.Add(flObject);
        }
        return rtn;
    }

    public void RefreshNearbyObjects(Dictionary<FlammableObject, float> dict, FlammableObject sourceObject, Vector3 pos, float radius)
    {
        if(FlammableObjects == null)
            return;

        for(var i=0; i<FlammableObjects.Length;i++)
        {
            var flObject = FlammableObjects[i];
            // The source object is skipped so it never lists itself among its own neighbours.
            if (flObject == sourceObject)
                continue;

            float distance = 0;
            if (IsFlammableObjectReachable2(flObject, pos, radius, out distance) && flObject.Mass > 0)
            {
                dict.AddOrSet(flObject, distance);
            }
        }
    }


    public FlammableObject[] GetNearbyFireAndNeighbors(Vector3 pos,float radius = 20f)
    {                
        if(FlammableObjects == null)
            return null;

        for (var i=0; i<FlammableObjects.Length; i++)
        {
            var flObject = FlammableObjects[i];
            // Returns the neighbours of the first reachable object in array order, not the nearest
            // one, and ignores whether it is burning.
            if (IsFlammableObjectReachable(flObject, pos, radius))
            {
                return flObject.NearbyFlammableObjects;
            }
        }
        return null;
    }

    public bool IsNearFire(Vector3 pos, float radius = 10f)
    {
        if (FlammableObjects == null)
            return false;

        foreach (FlammableObject flObject in FlammableObjects)
        {
            if (IsFlammableObjectReachable(flObject, pos, radius) && flObject.IsBurning)
                return true;
        }

        return false;
    }

    public void CleanUp()
    {
        FlammableObjects = null;
    }

    private bool IsFlammableObjectReachable(FlammableObject flObject, Vector3 pos, float radius)
    {
        // Objects without a collider are never reachable.
        if (flObject.collider == null)
            return false;
        var distance = Vector3.Distance(pos, flObject.collider.bounds.center);
        // A distance exactly equal to the radius still counts as inside.
        if (distance > radius)
            return false;
        else
            return !Physics.Raycast(pos, flObject.collider.bounds.center-pos, distance, BlockingLayers);
    }

    private bool IsFlammableObjectReachable2(FlammableObject flObject, Vector3 pos, float radius, out float distance)
    {
        // Distance stays 0 when there is no collider. It holds the real distance even when the
        // radius check fails.
        distance = 0;
        if (flObject.collider == null)
            return false;
        distance = Vector3.Distance(pos, flObject.collider.bounds.center);
        if (distance > radius)
            return false;
        else
            return !Physics.Raycast(pos, flObject.collider.bounds.center - pos, distance, BlockingLayers);
    }

    public void RemoveFlammableObject(FlammableObject flObject)
    {
        // The array is rebuilt through a list copy rather than edited in place.
        var list = new List<FlammableObject>(FlammableObjects);
        
        list.Remove(flObject);
        FlammableObjects = list.ToArray();
    }

    public void AddFlammableObject(FlammableObject flObject)
    {
        var list = new List<FlammableObject>(FlammableObjects);

        list.AddUnique(flObject);
        FlammableObjects = list.ToArray();
    }

}
