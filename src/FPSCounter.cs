/*
 * Shows the average frame rate on a child Text, refreshed every updateInterval seconds and colored
 * red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour {

    private Text btnText;

    private float accum = 0.0f;
    private int frames = 0;
    private float timeleft;  

    public float updateInterval = 0.5f;

    private void Start()
    {
        btnText = GetComponentInChildren<Text>();
        timeleft = updateInterval;
    }

    private void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate. Example: 30 frames of 1/60 s at timeScale 1 add
        // up to 1800, shown as 60.00 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            btnText.text = System.String.Format("{0:F2} FPS", fps);
            if (fps < 10)
            {
                btnText.color = Color.red;
            }
            else if (fps < 30)
            {
                btnText.color = Color.yellow;
            }
            else
            {
                btnText.color = Color.green;
            }

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
