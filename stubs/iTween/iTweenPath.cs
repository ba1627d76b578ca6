// Stand-in for the iTween Visual Path Editor: a named list of world points. Enabled paths are found
// by name with iTweenPath.GetPath.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    void OnEnable()
    {
        paths[pathName.ToLowerInvariant()] = this;
    }

    void OnDisable()
    {
        iTweenPath current;
        if (paths.TryGetValue(pathName.ToLowerInvariant(), out current) && current == this)
            paths.Remove(pathName.ToLowerInvariant());
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out path) && path != null)
            return path.nodes.ToArray();
        Debug.LogWarning("iTweenPath: no path named \"" + requestedName + "\"");
        return null;
    }
}
