/*
 * Lets an object be dragged with the cursor. A click on it subscribes to the CursorScript's move
 * and mouse-up delegates, and it sits on layer 0 while dragged. Each move sets its position to the
 * hit point, and mouse-up unsubscribes and restores the layer named by DefaultLayerMask.
 */
using UnityEngine;

public class CallbackMoveScript : MonoBehaviour
{
    [SerializeField]
    private string DefaultLayerMask;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickDown(Vector3 hitPoint, CursorScript owner)
    {
        Debug.Log("Click Down : " + transform.name);
        owner.CursorMoveEvent += OnCursorMove;
        owner.MouseUpEvent += OnClickUp;
        gameObject.layer = 0;
    }
    public void OnClickUp(Vector3? hitPoint, CursorScript owner)
    {
        Debug.Log("Click Up : " + transform.name);
        owner.CursorMoveEvent -= OnCursorMove;
        owner.MouseUpEvent -= OnClickUp;
        gameObject.layer = LayerMask.NameToLayer(DefaultLayerMask);
    }

    public void OnCursorMove(Vector3 hitPoint, CursorScript owner)
    {
        transform.position = hitPoint;
    }
}
