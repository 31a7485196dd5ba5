/*
 * Moves the two goalkeeper gloves toward the point where the first touch ray hits this object's
 * collider, but only when the object is named GoalLine. Each fixed step the aim point is split 0.3
 * apart into right and left targets, each clamped to at least 0.2 high. Each glove then snaps or
 * eases toward its target, tilts with its x position, and has its shadow dropped to the ground.
 * BallScript calls restGlovesPosition between shots to recentre the aim.
 */
using UnityEngine;
using Holoville.HOTween;

public class MouseTarget : MonoBehaviour
{
	public GameObject handRightContainer;
	public GameObject handLeftContainer;
	public GameObject gloveRightShadow;
	public GameObject gloveLeftShadow;
	
    private GameObject handRight;
    private GameObject handLeft;

    private Vector3 handRightRotation;
    private Vector3 handLeftRotation;

    public GameObject ball;
    private float inertia;
    private float inertia2;
    private float inerMax = 1;
    private float inerMin = 0.25f;

	private Vector3 touchPosition = new Vector3();
	private Vector3 hitPoint = new Vector3();
    // Use this for initialization
    void Start()
    {
        // The hand is the parent of the skinned mesh inside each container; its world position
        // drives the shadows.
        handRight = handRightContainer.GetComponentInChildren<SkinnedMeshRenderer>().transform.parent.gameObject;
        handLeft = handLeftContainer.GetComponentInChildren<SkinnedMeshRenderer>().transform.parent.gameObject;

        handRightRotation = handRight.transform.localEulerAngles;
        handLeftRotation = handLeft.transform.localEulerAngles;
        inertia = 0.5f;
        inertia2 = 0.5f;
        // These replace the field initializers: 0.5 means snap, 0.35 means ease.
        inerMax = 0.5f;
		inerMin = 0.35f;
		restGlovesPosition ();
    }

    void FixedUpdate()
    {
		bool isTouched = false;
		// Without a touch, hitPoint keeps its last value, so the gloves settle on it.
		if (Input.touches.Length > 0) {
			touchPosition = Input.touches[0].position;
			isTouched = true;
		}

		if (isTouched) {
			Ray ray = Camera.main.ScreenPointToRay(touchPosition);
			RaycastHit hit;
			if (collider.Raycast(ray, out hit, 100.0f)) {
				if (name == "GoalLine") {
					hitPoint.x = hit.point.x;
					hitPoint.y = hit.point.y;
					hitPoint.z = hit.point.z;
				}
			}
		}

        float distRightX = hitPoint.x - handRightContainer.transform.position.x;
        float distLeftX = hitPoint.x - handLeftContainer.transform.position.x;

        Vector3 newPosRight = new Vector3(hitPoint.x, hitPoint.y, hitPoint.z);
        Vector3 newPosLeft = new Vector3(hitPoint.x, hitPoint.y, hitPoint.z);

		float gap = 0.3f;
        // A glove moving outward (right glove right, left glove left) gets inerMax and snaps;
        // moving inward, it eases 35% of the way each step. At zero distance the previous choice
        // stays.
        if (distRightX > 0) { inertia = inerMax; }
        if (distRightX < 0) { inertia = inerMin; }

        if (distLeftX < 0) { inertia2 = inerMax; }
        if (distLeftX > 0) { inertia2 = inerMin; }

        newPosRight.x += gap / 2;
        newPosLeft.x -= gap / 2;

        if (newPosRight.y < 0.2f) { newPosRight.y = 0.2f; }
        if (newPosLeft.y < 0.2f) { newPosLeft.y = 0.2f; }
        if (inertia < inerMax) {
            handRightContainer.transform.position = Vector3.Lerp(handRightContainer.transform.position, newPosRight, inertia);
        } else {
            handRightContainer.transform.position = newPosRight;
        }

        if (inertia2 < inerMax) {
            handLeftContainer.transform.position = Vector3.Lerp(handLeftContainer.transform.position, newPosLeft, inertia2);
        } else {
            handLeftContainer.transform.position = newPosLeft;
        }

        Vector3 targetPos = ball.transform.position;

        Vector3 vEuler = handRightContainer.transform.localEulerAngles;
        // Tilt is 90° per 4 units of x, so x 2 gives -45. The right glove's positive tilts and the
        // left glove's negative tilts are divided by 1.5, so x -2 gives the right glove 30.
        vEuler.z = -(handRightContainer.transform.position.x / 4) * 90;
        vEuler.z = vEuler.z > 0 ? vEuler.z / 1.5f : vEuler.z;
        handRightContainer.transform.localEulerAngles = vEuler;

        vEuler = handLeftContainer.transform.localEulerAngles;
        vEuler.z = -(handLeftContainer.transform.position.x / 4) * 90;
        vEuler.z = vEuler.z < 0 ? vEuler.z / 1.5f : vEuler.z;
        handLeftContainer.transform.localEulerAngles = vEuler;

        Vector3 shadowTr = handRight.transform.position;
        shadowTr.y = 0.01f;
        gloveRightShadow.transform.position = shadowTr;
        
        shadowTr = handLeft.transform.position;
        shadowTr.y = 0.01f;
        gloveLeftShadow.transform.position = shadowTr;
    }
    
    public void restGlovesPosition() {
    	// Goal centre on the ground at z -51.5; the y clamp then lifts the gloves to 0.2.
    	hitPoint = new Vector3 (0, 0, -51.5f);
    }
}
