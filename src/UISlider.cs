using UnityEngine;
using UnityEngine.UI;
using System;

namespace Brasanix
{
/// <summary>
/// One labelled slider row. Its value is updated through the slider's change callback, and by Init.
/// </summary>
public class UISlider : MonoBehaviour
{
    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Slider slider;

    [SerializeField]
    private Text txtNumb;

    private float minValue = 0.0f;
    private float maxValue = 1.0f;

    private Action<float> onValueChanged    = null;

    private float _curvalue = 0;
    public float value
    {
        get{ return _curvalue; }
    }

    private void Awake()
    {

        // Clears any listeners left on the prefab so UpdateValue is the only handler.
        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener(UpdateValue);
    }

    private void UpdateValue(float val)
    {
        _curvalue = val;
        // Shows at most two decimals; 1.5 displays as "1.5".
        txtNumb.text = _curvalue.ToString("0.##");

        if (onValueChanged != null)
            onValueChanged(_curvalue);
    }

    /// <summary>
    /// The range must be set before SetValue so the value is clamped to the new bounds instead of
    /// the slider's old ones.
    /// </summary>
    public void Init(string name, float value, float min, float max, Action<float> onValueChanged)
    {
        txtName.text = name;
        minValue = min;
        maxValue = max;
        this.onValueChanged = onValueChanged;

        slider.minValue = min;
        slider.maxValue = max;

        SetValue(value);
        // The slider calls back only on a change, and it may already hold this value.
        UpdateValue(slider.value);
    }

    /// <summary>
    /// Reaches UpdateValue and the callback only when the value actually changes.
    /// </summary>
    public void SetValue(float val)
    {
        slider.value = val;
    }
}
}
