// Stand-in for NGUI: scroll views and layout (UIScrollView, UIDragScrollView, UIGrid, UICenterOnChild, SpringPanel).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

// Lays its active children out in one row or column, cellWidth/cellHeight apart.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(index * cellWidth, 0f, z)
                : new Vector3(0f, -index * cellHeight, z);
            index++;
        }
    }

    private void Update()
    {
        if (repositionNow)
            Reposition();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    private GameObject _centeredObject;

    public GameObject centeredObject
    {
        get { return _centeredObject; }
    }

    public void CenterOn(Transform target)
    {
        _centeredObject = target != null ? target.gameObject : null;
    }
}

// Moves its object's local position toward a target each frame, then runs onFinished once.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Vector3 from = transform.localPosition;
        Vector3 to = Vector3.Lerp(from, target, Mathf.Clamp01(strength * Time.unscaledDeltaTime));
        if ((to - target).sqrMagnitude < 0.0001f)
        {
            transform.localPosition = target;
            OnFinished done = onFinished;
            onFinished = null;
            enabled = false;
            if (done != null)
                done();
            return;
        }
        transform.localPosition = to;
    }
}
