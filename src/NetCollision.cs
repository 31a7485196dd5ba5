using UnityEngine;

/// <summary>
/// Receives the net object's collisions through Unity's OnCollisionEnter callback.
/// </summary>
public class NetCollision : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

    void OnCollisionEnter(Collision collision)
    {
        Vector3 tempPos = collision.contacts[0].point;
    }
}
