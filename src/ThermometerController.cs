/*
 * Shows a temperature on one of three thermometer styles: digital text, a mercury bar with a
 * scaled height, or a gauge needle with a scaled rotation. SetTemperature and AdjustTemperature
 * change only the stored temperature. Update redraws the display on any frame where that value
 * differs from the last value drawn. Start caches the Image of the part that SetDisabledColor
 * later tints, so Start has to run before SetDisabledColor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum ThermometerType {MERCURY, GAUGE, DIGITAL}

public class ThermometerController : MonoBehaviour
{

    public ThermometerType type;
    private Image baseImage;
    
    [Header("Types")]
    public Text digitalReadout;
    private float digitalMax = 100, digitalMin = 0;

    public RectTransform mercuryFill;
    private Image fillImage;
    private float mercuryMin = 30, mercuryMax = 130;

    public RectTransform needle;
    private Image needleImage;
    private float gaugeMin = 170, gaugeMax = -71;

    /// <summary>
    /// Both values start at 72, so nothing is drawn until the temperature first moves away from 72.
    /// </summary>
    private float currentTemperature = 72;
    private float lastTemperature = 72;

	// Use this for initialization
	void Start ()
    {
        baseImage = GetComponent<Image>();

        switch (type)
        {
            case ThermometerType.DIGITAL:
                break;

            case ThermometerType.MERCURY:
                fillImage = mercuryFill.GetComponent<Image>();
                break;

            case ThermometerType.GAUGE:
                needleImage = needle.GetComponent<Image>();
                break;

            default:
                Debug.LogError("Not a valid thermometer type");                        
                break;
        }
    }

    void Update()
    {
        if (lastTemperature != currentTemperature)
        {
            switch (type)
            {
                case ThermometerType.DIGITAL:
                    digitalReadout.text = currentTemperature.ToString();
                    break;

                case ThermometerType.MERCURY:
                    //scale the bar's height between mercuryMin and mercuryMax
                    float result = (currentTemperature / 100) * (mercuryMax - mercuryMin) + mercuryMin;
                    mercuryFill.sizeDelta = new Vector2(mercuryFill.sizeDelta.x, result);
                    break;

                case ThermometerType.GAUGE:
                    //set the z rotation between 170 and -71 to settle into typical Fahrenheit thermometer degrees
                    float rotationAmount = gaugeMin - (currentTemperature / 100) * (gaugeMin - gaugeMax);
                    needle.localEulerAngles = new Vector3(needle.localEulerAngles.x, needle.localEulerAngles.y, rotationAmount);
                    break;

                default:
                    Debug.LogError("Not a valid thermometer type");                        
                    break;
            }

            lastTemperature = currentTemperature;
        }
    }

    public void SetTemperature(float newTemp)
    {
        currentTemperature = newTemp;
    }

    //adjust a thermometer's display as if manually moving it
    public void AdjustTemperature(float newTemp)
    {
        // The 2-second tween changes currentTemperature every frame, and Update draws each step.
        // SetOptions(true) snaps the tweened float to whole numbers, and only the digital type
        // asks for this.
        DOTween.To(()=> currentTemperature, x => currentTemperature = x, newTemp, 2f).SetOptions(type == ThermometerType.DIGITAL);
    }
    public void SetDisabledColor(bool disabled)
    {
        // When disabled, the base image and the part for the active type turn gray; when enabled,
        // both go back to white.
        Color newColor = (disabled == true) ? Color.gray : Color.white;
        
        baseImage.color = newColor;

        switch (type)
        {
            case ThermometerType.DIGITAL:
                digitalReadout.color = newColor;
                break;

            case ThermometerType.MERCURY:
                fillImage.color = newColor;
                break;

            case ThermometerType.GAUGE:
                needleImage.color = newColor;
                break;

            default:
                Debug.LogError("Not a valid thermometer type");                        
                break;
        }
    }
}
