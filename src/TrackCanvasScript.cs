using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a UI panel over this object's on-screen position, using SceneManager's current camera.
/// </summary>
public class TrackCanvasScript : MonoBehaviour
{
    [SerializeField]
    private RectTransform PanelTransform;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Camera current = SceneManager.Instance.CurrentCamera;
        Vector3 screenPos = current.WorldToScreenPoint(this.transform.position);
        // Screen coordinates are written straight to the panel position, which works for a
        // screen-space overlay canvas.
        PanelTransform.position = screenPos;
        
    }
}
