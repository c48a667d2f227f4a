/*
 * Toggle that adds its own Button in Awake and flips IsOn on each click. Setting IsOn shows one of
 * two views and fires onSwitchChange, even when the value is unchanged. The views stay as placed
 * until IsOn is first assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class SwitchEvent : UnityEvent<bool>
{
}
public class SwitchCtl : MonoBehaviour
{
    public GameObject viewOn;
    public GameObject viewOff;
    public SwitchEvent onSwitchChange;

    Button _btn;
    bool _isOn;

    public bool IsOn
    {
        get
        {
            return _isOn;
        }
        set
        {
            _isOn = value;
            viewOn.SetActive(_isOn);
            viewOff.SetActive(!_isOn);
            onSwitchChange.Invoke(_isOn);
        }
    }

    public void onClick()
    {
        IsOn = !_isOn;
    }

    private void Awake()
    {
        _btn = gameObject.AddComponent<Button>();
        _btn.onClick.AddListener(onClick);
    }
}
