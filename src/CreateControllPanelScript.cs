using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dropdown page that spawns obstacles and agents through SceneManager.
/// </summary>
public class CreateControllPanelScript : DropdownCallbackScript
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
    /// Objects appear at the grid centre of the current world size.
    /// </summary>
    public void OnObstacleCreate()
    {
        SceneManager.Instance.CreateObstacle();
    }

    public void OnAgentCreate()
    {
        SceneManager.Instance.CreateAgent();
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
