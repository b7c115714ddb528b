/*
 * Relays panel controls to the shared AStartManager instance: the slider sets searches per frame
 * and the buttons start searching, start moving and stop moving, while showing or hiding the
 * dropdown content just toggles this panel's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgentControllPanelScript : DropdownCallbackScript
{
    public override void OnContentDisable()
    {
        this.gameObject.SetActive(false);
    }

    public override void OnContentEnable()
    {
        this.gameObject.SetActive(true);
    }

    public void OnSliderChange(SliderScript script)
    {
        // The cast truncates toward zero, so a slider value of 3.7 becomes 3.
        AStartManager.Instance.SetSearchNumPerFrame((int)script.SliderValue);
    }

    public void OnSearchStart()
    {
        AStartManager.Instance.StartSearch();
    }

    public void OnMoveStart()
    {
        AStartManager.Instance.StartMove();
    }

    public void OnMoveStop()
    {
        AStartManager.Instance.StopMove();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
