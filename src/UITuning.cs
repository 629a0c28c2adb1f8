/*
 * Debug panel of sliders that edit Config values at runtime. Awake wires the hide toggle and the
 * Save and Load buttons, adds a slider for obstacle rotation speed, then loads saved values. Save
 * and Load store each slider under "tunning_" plus its id in PlayerPrefs, and a loaded value
 * reaches Config through the slider's change callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
public class UITuning : MonoBehaviour {

    [SerializeField]
    private Toggle toggleHide;

    [SerializeField]
    private Button btnSave;

    [SerializeField]
    private Button btnLoad;

    [SerializeField]
    private GameObject TunningPanel;

    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private Transform content;

    /// <summary>
    /// listKey keeps insertion order for Save and Load; the dictionary maps each id to its slider.
    /// </summary>
    private Dictionary<string, UISlider> dictUISlider = new Dictionary<string, UISlider>();
    private List<string> listKey = new List<string>();

    private void Awake()
    {
        toggleHide.onValueChanged.AddListener(OnValueChanged);
        btnSave.onClick.AddListener(Save);
        btnLoad.onClick.AddListener(Load);

        // The listener is added first, so this fires OnValueChanged and hides the panel when the
        // toggle was on.
        toggleHide.isOn = false;

        // The range is 30 to 360, and the slider clamps loaded values into it.
        AddNewTunningOption("RotationSpeed", Singleton<Config>.Instance.ObstacleSpeed, 30.0f, 360.0f, (float value) => {

            Singleton<Config>.Instance.ObstacleSpeed = value;
        });

        Load();
    }

    private void AddNewTunningOption(string id, float value, float min, float max, System.Action<float> onValueChanged)
    {
        // A duplicate id is logged and ignored, which keeps listKey and the dictionary in step.
        if (dictUISlider.ContainsKey(id))
        {
            Debug.LogErrorFormat("Already added this key: {0}", id);
            return;
        }

        GameObject go = Instantiate(prefab);
        go.transform.SetParent(content);
        go.name = id;
        // SetParent keeps world scale by default, so the local scale is reset to 1.
        go.transform.localScale = new Vector3(1, 1, 1);

        UISlider ui = go.GetComponent<UISlider>();
        ui.Init(id, value, min, max, onValueChanged);

        listKey.Add(id);
        dictUISlider.Add(id, ui);
    }

    private void OnValueChanged(bool isOn)
    {
        TunningPanel.SetActive(isOn);
    }

    private void Save()
    {
        for(int i = 0; i < listKey.Count; i++)
        {
            UISlider ui = dictUISlider[listKey[i]];
            PlayerPrefs.SetFloat("tunning_" + listKey[i], ui.value);

            Debug.LogFormat("Save {0} = {1}", listKey[i], ui.value);
        }
    }

    private void Load()
    {
        for(int i = 0; i < listKey.Count; i++)
        {
            if (PlayerPrefs.HasKey("tunning_" + listKey[i]))
            {
                UISlider ui = dictUISlider[listKey[i]];
                ui.SetValue(PlayerPrefs.GetFloat("tunning_" + listKey[i]));
                Debug.LogFormat("Load {0} = {1}", listKey[i], ui.value);
            }
            else
            {
                Debug.LogFormat("Doesn't has key {0}", listKey[i]);
            }
        }
    }
}
}
