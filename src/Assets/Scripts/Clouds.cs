using UnityEngine;

public class Clouds : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Drifts 0.12 units per second; the loop from -30 to 15 is 45 units, taking about 375 s.
		var speed = Time.deltaTime * 0.12f;
		transform.Translate (speed, 0, 0);

		if (transform.position.x >= 15) {
			transform.position = new Vector3 (-30, transform.position.y, transform.position.z);		
		}
	}
}
