/*
 * Shows one of several content panels chosen by a Dropdown. Start enables the entry at the
 * serialized DropdownIndex if it is in range. OnDropdownChange disables the current entry before
 * enabling the newly chosen one.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class DropdownCallbackScript : MonoBehaviour
{
    public abstract void OnContentEnable();
    public abstract void OnContentDisable();
}

public class DropdownScript : MonoBehaviour
{
    [SerializeField]
    private Dropdown Dropdown;
    [SerializeField]
    private DropdownCallbackScript[] Callbacks;
    [SerializeField]
    private int DropdownIndex;

    // Start is called before the first frame update
    void Start()
    {
        if(DropdownIndex < 0 || DropdownIndex >= Callbacks.Length)
        {
            return;
        }
        Callbacks[DropdownIndex].OnContentEnable();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnDropdownChange(int id)
    {
        Debug.Log(string.Format("Dropdown Changed {0} -> {1}", DropdownIndex, id));
        if (DropdownIndex == id)
        {
            return;
        }
        Callbacks[DropdownIndex].OnContentDisable();
        // An id past the last callback is logged after the old content was disabled, leaving no
        // content enabled and DropdownIndex unchanged.
        if (id >= Callbacks.Length)
        {
            Debug.LogError("[Dropdown]登録外コンテンツが指定されました " + id);
            return;
        }
        Callbacks[id].OnContentEnable();
        DropdownIndex = id;
    }

}
