using UnityEngine;

public class WeatherData {
    /// <summary>
    /// The possible weather conditions.
    /// </summary>
    public enum WeatherCondition {
        HOT,
        COLD,
        RAIN
    }
}
