using UnityEngine;

[System.Serializable]
public class CursorEvent : UnityEngine.Events.UnityEvent<Vector3, CursorScript> { }

/// <summary>
/// Hit target that passes cursor events from CursorScript on to UnityEvents set up in the
/// inspector.
/// </summary>
public class CursorlHitScript : MonoBehaviour
{
    [SerializeField]
    private CursorEvent OnCursorMoveEvent;
    [SerializeField]
    private CursorEvent OnClickDownEvent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCursorMove(Vector3 hitPoint, CursorScript owner)
    {
        OnCursorMoveEvent.Invoke(hitPoint, owner);
    }
    public void OnClickDown(Vector3 hitPoint, CursorScript owner)
    {
        OnClickDownEvent.Invoke(hitPoint, owner);
    }
}
