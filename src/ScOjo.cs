using UnityEngine;

public class ScOjo : MonoBehaviour {

	private GameObject player;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("jugador");
	}
	
	// Update is called once per frame
	void Update () {
		// Turns only around the vertical axis, since the target keeps this object's own height.
		transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
	}
}
