/*
 * UI panel showing one agent's move state, search state and search timings as text. The two state
 * setters remember the last value shown and skip the text update when it repeats. The timing
 * setters rewrite their label on every call.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using AStarAlgorism;

public class AgentInfoScript : MonoBehaviour
{
    [SerializeField]
	private Text MoveStateText;
    [SerializeField]
    private Text SearchFrameTimeText;
    [SerializeField]
    private Text SearchTimeText;
    [SerializeField]
    private Text SearchStateText;


    /// <summary>
    /// With these starting values, a first call passing true or Progress leaves the label's scene
    /// text in place.
    /// </summary>
    private bool IsMoveBuffer = true;
    private AStarRoute.SearchStatus StateBuffer = AStarRoute.SearchStatus.Progress;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetStateLabel(bool isMove)
    {
        if (IsMoveBuffer == isMove)
        {
            return;
        }
        MoveStateText.text = isMove ? "移動中" : "停止中";
        IsMoveBuffer = isMove;
    }

    public void SetSearchStateLabel(AStarRoute.SearchStatus state)
    {
        if (state == StateBuffer)
        {
            return;
        }
        string stateText;
        switch (state)
        {
            case AStarRoute.SearchStatus.Completed: stateText = "完了"; break;
            case AStarRoute.SearchStatus.Failed:    stateText = "失敗"; break;
            case AStarRoute.SearchStatus.None:      stateText = "待機中"; break;
            case AStarRoute.SearchStatus.Progress:  stateText = "探索中"; break;
            // Reached only for a value outside the four named states.
            default:                                stateText = "エラー"; break; 
        }
        SearchStateText.text = stateText;
        StateBuffer = state;
    }
    public void SetSearchFrameTimeLabel(List<long> milliseconds)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < milliseconds.Count; ++i)
        {
            // One line per frame, numbered from 0, such as "2 : 15 [ms]".
            builder.Append(string.Format("{0} : {1} [ms]\n", i, milliseconds[i]));
        }
        SearchFrameTimeText.text = builder.ToString();
    }
    public void SetSearchTimeLabel(long millisecond)
    {
        SearchTimeText.text = string.Format("{0} [ms]", millisecond);
    }

}
