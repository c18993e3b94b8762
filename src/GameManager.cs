/*
 * Keeps what the game remembers between scenes: the menu wheel's order of activity sets and the
 * Ramp and Roll log. One instance for the whole run, made on first use when no scene holds one.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	static GameManager _instance;
	public static GameManager instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("GameManager").AddComponent<GameManager>();
			}
			return _instance;
		}
	}

	// Null until the wheel first stores its order.
	public int[] WedgeContentIndex;
	public rrLog rrLogData = new rrLog();

	void Awake () {
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
