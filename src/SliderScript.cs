/*
 * Wraps a UI Slider with a range and start value set in the inspector, mirrors its value into a
 * label, and passes this script to listeners on each change so they can read SliderValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class SliderEvent : UnityEvent<SliderScript> { }

public class SliderScript : MonoBehaviour
{

    [SerializeField]
    private float InitValue;
    [SerializeField]
    private float MinValue;
    [SerializeField]
    private float MaxValue;
    [SerializeField]
    private bool WholeNumbers;
    [SerializeField]
    private Slider Slider;
    [SerializeField]
    private Text Label;

    [SerializeField]
    private SliderEvent OnValueChange;

    public float SliderValue
    {
        get
        {
            return Slider.value;
        }
    }

    public void OnSliderValueChange()
    {
        Label.text = string.Format("{0}", Slider.value);
        OnValueChange.Invoke(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The range is set before the value because Slider clamps value to its current range; an
        // InitValue of 50 set first would be clamped to the default maximum of 1.
        Slider.minValue = MinValue;
        Slider.maxValue = MaxValue;
        Slider.wholeNumbers = WholeNumbers;
        Slider.value = InitValue;
        // Pushes the initial value to the label and listeners.
        OnSliderValueChange();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
