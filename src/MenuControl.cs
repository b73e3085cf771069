using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour {

	public GameObject PMenu;
	public GameObject PIG;
	public GameObject PGO;
	public float tiempo;
	public float tiempo0;
	public static bool reiniciat = false;
	private float alpha;
	public GameObject gplayer;
	public float distance;
	public float altura;
	public float omega;
	private CanvasGroup groupMenu;
	private bool escondiendo = false;
	private bool bloqued = false;
	private bool playing = false;
	private bool tiempoActivo = false;

	public float fadeSpeed;
	public Image timeBar;
	public Image cursor;
	public Text Tscore;
	public Text TscoreGO;
	public Text TrecordGO;

	public AudioClip a0, soGO;
	private AudioSource audio;
	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource> ();
		audio.pitch = 0.8f;

		// The record is read from PlayerPrefs; GetInt gives 0 when no record has been saved.
		Tscore.text = "Record: " + PlayerPrefs.GetInt("record").ToString();

		groupMenu = PMenu.GetComponent<CanvasGroup>();
		//Espero a comenzar el juego para activar el control del player
		gplayer.GetComponent<RigidbodyFirstPersonController> ().enabled = false;
		Camera.main.GetComponent<HeadBob> ().enabled = false;
		Camera.main.GetComponent<Pickup> ().enabled = false;
		//Compruebo si hay que desactivar el menú (saltarmelo) cuando se reinicia
		if (reiniciat) {
			groupMenu.alpha = 0f;
			BPlay();
		}
		reiniciat = true;

	}
	
	// Update is called once per frame
	void Update () {
		//Forzar el cierre con el botón escape
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		//Rotación de la cámara hasta que se pulse el botón play
		if(!playing){
			// Circles the player around the origin at the given height and radius until play
			// starts.
			gplayer.transform.position = new Vector3 (distance*Mathf.Sin(alpha), altura, distance*Mathf.Cos(alpha));
			alpha += omega * Time.deltaTime;
			gplayer.transform.LookAt( new Vector3 (0, altura, 0));

			//Animación que desaparece el panel de menú al pulsar el botón play
			if (escondiendo) {
				// Fades the menu and then hands over control in one frame: movement, head bob,
				// pickup and the first order.
				if (groupMenu.alpha - Time.deltaTime*fadeSpeed > 0f) {
					groupMenu.alpha -= Time.deltaTime*fadeSpeed;
				} else {
					escondiendo = false;
					bloqued = false;
					playing = true;
					gplayer.GetComponent<RigidbodyFirstPersonController>().enabled = true;
					Camera.main.GetComponent<HeadBob> ().enabled = true;
					PMenu.SetActive(false);
					PIG.SetActive(true);
					GetComponent<GameControl>().Prepara();
					Camera.main.GetComponent<Pickup> ().enabled = true;
				}
			}

			//El juego ya ha empezado
		}else if(tiempoActivo){
			//Barra de tiempo
			if(tiempo/tiempo0 < 0.5f){
				audio.pitch = 0.9f - 0.2f*tiempo/tiempo0;
			}
			// Ends the game on the frame that would take the time below zero.
			if (tiempo - Time.deltaTime < 0f) {
				audio.pitch = 1f;
				audio.Stop();
				audio.PlayOneShot(soGO);
				//Activar el menú de game over y cambiar record si es necesario
				PGO.SetActive(true);
				Camera.main.GetComponent<Pickup>().SetCursorActive (false);
				Camera.main.GetComponent<HeadBob> ().enabled = false;
				gplayer.GetComponent<RigidbodyFirstPersonController> ().enabled = false;
				cursor.gameObject.SetActive(false);
				int miscore = GetComponent<GameControl>().score;
				gplayer.GetComponent<RigidbodyFirstPersonController>().enabled = false;

				if (PlayerPrefs.GetInt("record") < miscore) {
					PlayerPrefs.SetInt("record", miscore);
					TrecordGO.text = "New Record!";
				} else {
					TrecordGO.text = "Record: " + PlayerPrefs.GetInt("record").ToString();
				}

				TscoreGO.text = "Score: " + miscore.ToString();

				tiempoActivo = false;
				timeBar.gameObject.SetActive(false);
			} else {
				tiempo -= Time.deltaTime;
				timeBar.fillAmount = tiempo / tiempo0;
			}
		}
		//Reiniciar juego
		if (PGO.activeInHierarchy) {
			if(Input.GetMouseButtonDown(0)){
				Reinicia();
			}
		} 

	}

	public void BPlay(){
		if (!bloqued) {
			escondiendo = true;
			bloqued = true;
		}
	}

	public void Exit (){
		Application.Quit ();
	}

	/// <summary>
	/// The two-second delay lets the first order be seen before the clock starts.
	/// </summary>
	public void ActivaTiempoAux(){
		Invoke ("ActivaTiempo", 2f);
	}

	public void ActivaTiempo(){
		timeBar.gameObject.SetActive(true);
		// Every run starts with 50 seconds, and time gained is capped at this value.
		tiempo = 50f;
		tiempo0 = tiempo;
		tiempoActivo = true;
	}

	public void Reinicia(){
		Application.LoadLevel ("muebles");
	}
}
