/*
 * Judges items entering the deposit trigger by passing their ingredientControl tipo to
 * GameControl.ControlaCondicion. A match is destroyed; a mismatch is dropped from the player's
 * grip and flung away. Green or red particles and sound give feedback for each case.
 */
using UnityEngine;

public class depositControl : MonoBehaviour 
{
	public GameObject GameControl;
	private ParticleSystem greenParticles;
	private ParticleSystem redParticles;

	private AudioSource winAudio;
	private AudioSource loseAudio;

	void Awake()
	{
		// GameObject.Find only finds active objects, so both lookups must run before the particles
		// are hidden below.
		greenParticles = GameObject.Find("greenParticles").GetComponent<ParticleSystem>();
		redParticles = GameObject.Find("redParticles").GetComponent<ParticleSystem>();

		winAudio = GameObject.Find("greenParticles").GetComponent<AudioSource>();
		loseAudio = GameObject.Find("redParticles").GetComponent<AudioSource>();
		
		greenParticles.gameObject.SetActive(false);
		redParticles.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other){
		GameObject objeto = other.gameObject;
		if (objeto.tag == "Item") {
			// A child collider of a compound item is replaced by its tagged parent, so the whole
			// item is destroyed or thrown.
			if (objeto.transform.parent && objeto.transform.parent.gameObject.tag == "Item") {
				objeto = objeto.transform.parent.gameObject;
			}
			Debug.Log ("SELECTED");
			bool match = GameControl.GetComponent<GameControl> ().ControlaCondicion (other.gameObject.GetComponent<ingredientControl> ().tipo);
			if (match) {
				//Destruir el objeto y conseguir tiempo;
				Destroy (objeto);
				// Turning the object off and on again restarts an effect set to play on awake for
				// each delivery.
				greenParticles.gameObject.SetActive(false);
				greenParticles.gameObject.SetActive(true);
				winAudio.Play();
			} else {
				//Penalizar, quitar tiempo y mandar el objeto al espacio;
				Camera.main.GetComponent<Pickup> ().Sueltalo ();
				// The force is a random direction of up to 150 units, with y made positive and at
				// least 10, so the item always flies upward.
				Vector3 mform = Random.insideUnitSphere*150f;
				mform.y = Mathf.Abs(mform.y) + 10f;
				objeto.GetComponent<Rigidbody>().AddForce(mform);
				redParticles.gameObject.SetActive(false);
				redParticles.gameObject.SetActive(true);
				loseAudio.Play();
			}
		}
	}
}
