using UnityEngine;

public class ingredientControl : MonoBehaviour {

	//Variable para comprobar la conformidad
	public string tipo;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Plays the drop sound only when hitting ground tagged "Suelo", and only if an AudioSource is
	/// present.
	/// </summary>
	void OnCollisionEnter (Collision hit){
		if (hit.gameObject.tag == "Suelo") {
			AudioSource sonido = GetComponent<AudioSource>();
			if (sonido != null) {
				sonido.Play();
			}
		}
	}
}
