/*
 * The seasons Weather Control moves between, from warm to frozen.
 */
public enum WeatherSeason { SUMMER, NEUTRAL, WINTER, ICE }
