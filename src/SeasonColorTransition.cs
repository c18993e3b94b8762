/*
 * Tints a set of sprites with a color chosen from a season and a weather flag, fading between
 * colors with a DOTween tween. The tween animates a private color value, not the sprites
 * themselves. Update copies that value to every sprite while a change is running. The completion
 * callback writes the final value once more and stops the copying. Start paints all sprites with
 * the summer weather color.
 */
using UnityEngine;
using DG.Tweening;

public class SeasonColorTransition : MonoBehaviour
{

    public SpriteRenderer[] spriteList;
    public Color sum = Color.white;
    public Color sumweather = Color.white;
    public Color win = Color.white;
    public Color winweather = Color.white;
    public Color ice = Color.white;
    public Color iceweather = Color.white;

    public float changeDuration = 0.0f;
    private Color currentColor = Color.white;
    private Color currentTarget = Color.white;

    private bool changing = false;
    private Tween colorTween = null;

    void Start() 
    {
        currentColor = sumweather;
        for (int i = 0; i < spriteList.Length; i++)
            spriteList[i].color = currentColor;
    }

    void Update()
    {
        if (changing == true)
        {
            for (int i = 0; i < spriteList.Length; i++)
                spriteList[i].color = currentColor;
        }
    }

    public void ChangeColor(WeatherSeason season, bool weather)
    {
        Color nextColor = Color.white;
        switch (season)
        {
            case WeatherSeason.SUMMER:
                nextColor = weather == true ? sumweather : sum;
                break;

            case WeatherSeason.WINTER:
                nextColor = weather == true ? winweather : win;
                break;

            case WeatherSeason.ICE:
                nextColor = weather == true ? iceweather : ice;
                break;
            
            // Any season without its own case, such as NEUTRAL, uses the summer pair.
            default:
                nextColor = weather == true ? sumweather : sum;
                break;
        }

        //if there isn't a change necessary, return
        if (nextColor == currentTarget) return;

        // Returning early above means a repeated request leaves a running fade alone instead of
        // restarting it.
        currentTarget = nextColor;
        //kill any active tweens that are attempting to change the background color
        if (colorTween != null)
            colorTween.Kill();

        // Killing the earlier tween stops two tweens from writing currentColor at once, so the new
        // fade starts from wherever the old one stopped.
        changing = true;
        colorTween = DOTween.To(() => currentColor, x => currentColor = x, currentTarget, changeDuration);
        colorTween.OnComplete(ColorChangeComplete);
    }

    void ColorChangeComplete()
    {
        changing = false;
        for (int i = 0; i < spriteList.Length; i++)
            spriteList[i].color = currentColor;
    }
}
