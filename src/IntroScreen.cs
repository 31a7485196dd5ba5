/*
 * Puts the camera above the stadium, then once its z passes -25 starts GameManager and deactivates
 * itself, so startManager runs once.
 */
using UnityEngine;

public class IntroScreen : MonoBehaviour {

    public GameObject gameManager;
    public GameObject mainCamera;

    void Start () {
        mainCamera.GetComponent<MainCameraController>().SwitchState(MainCameraController.CameraState.ABOVE_STADIUM, false);
    }
	
	void Update () {
        if(mainCamera.transform.position.z > -25)
        {
            gameManager.GetComponent<GameManager>().startManager();
            gameObject.SetActive(false);
        }
	}
}
