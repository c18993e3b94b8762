/*
 * Shows the item group matching a weather condition. SetScene first disables all three groups and
 * then enables only the one for the given weather, so items from an earlier weather never stay
 * visible.
 */
using UnityEngine;

public class GearUpWeatherScene : MonoBehaviour {
    public GameObject coldItems;
    public GameObject hotItems;
    public GameObject rainItems;

    public Transform characterPosition;

    public void SetScene(WeatherData.WeatherCondition weather) {
        coldItems.SetActive(false);
        hotItems.SetActive(false);
        rainItems.SetActive(false);

        switch (weather) {
            case WeatherData.WeatherCondition.COLD:
                coldItems.SetActive(true);
                break;
            case WeatherData.WeatherCondition.HOT:
                hotItems.SetActive(true);
                break;
            case WeatherData.WeatherCondition.RAIN:
                rainItems.SetActive(true);
                break;
        }
    }
}
