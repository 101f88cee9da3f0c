/*
 * Stores a slider's volume in PlayerPrefs under the mixer parameter's name. When the slider
 * changes, it also applies the volume to that AudioMixer parameter.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class VolumeSaveController : MonoBehaviour
{
    [SerializeField] string parameterName = "default";
    Slider volumeSlider;
    [SerializeField]
    private AudioMixer audioMixer;

    void Awake()
    {
        volumeSlider = GetComponent<Slider>();
        // Restores the saved value, or 1 when nothing is stored under that name.
        volumeSlider.value = PlayerPrefs.GetFloat(parameterName, 1f);
    }

    public void SliderChanged()
    {
        // Converts the linear slider value to decibels. A value of 1 gives 0 dB and 0.1 gives -80
        // dB, while 0 gives Log10 of zero, which is negative infinity.
        audioMixer.SetFloat(parameterName, Mathf.Log10(volumeSlider.value) * 80f);
        PlayerPrefs.SetFloat(parameterName, volumeSlider.value);
    }
}
