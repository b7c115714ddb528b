using UnityEngine;

/// <summary>
/// Dropdown page for choosing the grid size and rebuilding the world.
/// </summary>
public class WorldControllPanelScript : DropdownCallbackScript
{
    public override void OnContentDisable()
    {
        this.gameObject.SetActive(false);
    }

    public override void OnContentEnable()
    {
        this.gameObject.SetActive(true);
    }
    

    /// <summary>
    /// Only stores the size; the grid changes when the create button calls CreateWorld.
    /// </summary>
    public void OnMaxLatticeSliderChange(SliderScript script)
    {
        // Value is truncated, and both sides get it so the world stays square.
        AStartManager.Instance.LengthX = (int)script.SliderValue;
        AStartManager.Instance.LengthY = (int)script.SliderValue;
    }

    public void OnWorldCreateBtn()
    {
        AStartManager.Instance.CreateWorld();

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
