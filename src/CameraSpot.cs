/*
 * Holds one preset camera placement: position, look-at point and tween duration.
 */
using UnityEngine;

public class CameraSpot
{
	public Vector3 camPos;
	public Vector3 camLook;
	public float transDuration;
	
	public CameraSpot (Vector3 _camPos, Vector3 _camLook, float _transDuration) {
		camPos = _camPos;
		camLook = _camLook;
		transDuration = _transDuration;
	}
}
