/*
 * Escape or a Pause call toggles the pause canvas and switches Time.timeScale between 0 and 1;
 * Quit exits the application.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour {
	
	private Canvas canvas;
	
	void Start () {
		canvas = GetComponent<Canvas>();
		canvas.enabled = false;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Pause();
		}	
	}

	public void Pause () {
		canvas.enabled = !canvas.enabled;
		Time.timeScale = (Time.timeScale == 0 ? 1 : 0);
	}

	public void Quit () {
		Application.Quit();
	}
}
