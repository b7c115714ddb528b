/*
 * Each LateUpdate casts a ray from the mouse through Camera against LayerMask, moves the cursor
 * marker to the hit and notifies listeners. Delegate fields let other scripts subscribe to cursor
 * moves and mouse-button events. A hit object carrying CursorlHitScript also gets move and click
 * calls directly. HitPoint and HitObject hold the latest hit, or null when the ray misses.
 */
using UnityEngine;

public class CursorScript : MonoBehaviour
{
    public delegate void _CursorMoveEvent(Vector3 hitPoint, CursorScript owner);
    public delegate void _ClickDownEvent(Vector3? hitPoint, CursorScript owner);
    public delegate void _ClickUpEvent(Vector3? hitPoint, CursorScript owner);

    public _CursorMoveEvent CursorMoveEvent;
    public _ClickDownEvent MouseDownEvent;
    public _ClickUpEvent MouseUpEvent;

    [SerializeField]
    private Camera Camera;
    [SerializeField]
    private LayerMask LayerMask;
    [SerializeField]
    private float RayDistance;
    [SerializeField]
    private GameObject CursorObject;

    private RaycastHit RaycastHit;

    public GameObject HitObject { get; private set; }

    public Vector3? HitPoint { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        RaycastHit = new RaycastHit();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Cleared before the button events, so MouseDownEvent and MouseUpEvent always receive a
        // null hit point.
        HitObject = null;
        HitPoint = null;
        if (Input.GetMouseButtonDown(0))
        {
            CursorObject.SetActive(false);
            if (MouseDownEvent != null)
            {
                MouseDownEvent(HitPoint, this);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            CursorObject.SetActive(true);
            if (MouseUpEvent != null)
            {
                MouseUpEvent(HitPoint, this);
            }
        }
        Ray ray = Camera.ScreenPointToRay(Input.mousePosition);
        Debug.DrawLine(ray.origin, ray.origin + ray.direction * 100.0f, Color.red);
        if(Physics.Raycast(ray, out RaycastHit, RayDistance, LayerMask.value))
        {
            CursorObject.SetActive(true);
            GameObject hit = RaycastHit.collider.gameObject;
            Vector3 point = RaycastHit.point;

            if (CursorMoveEvent != null)
            {
                CursorMoveEvent(point, this);
            }

            // hitがCursorlHitScriptを持っていればコール
            CursorlHitScript cursorHitScript = hit.GetComponent<CursorlHitScript>();
            if (cursorHitScript != null)
            {
                cursorHitScript.OnCursorMove(point, this);

                // クリックコール
                if (Input.GetMouseButtonDown(0))
                {
                    // CursorMoveEvent has already fired this frame, so a handler this click
                    // subscribes (as CallbackMoveScript does) first runs next frame.
                    cursorHitScript.OnClickDown(point, this);
                } 
                // 右クリックで操作対象のエージェントを変更
                else if(Input.GetMouseButtonDown(1))
                {
                    // Right click sets the current agent from the hit object; the value is null if
                    // that object has no AStartAgent.
                    SceneManager.Instance.CurrentAgent = hit.GetComponent<AStartAgent>();
                }
            }


            if (CursorObject != null)
            {
                CursorObject.transform.position = point;
            }
            
            HitPoint = point;
            HitObject = hit;
        }
        else
        {
            CursorObject.SetActive(false);
        }
    }
}
