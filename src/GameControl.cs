using UnityEngine;

public class GameControl : MonoBehaviour {

	//Cada llPrefab corresponde con un tipo de ingrendiente
	//Las propiedades se guardan en condition, el tipo determinado por el índice.
	//El estado de la condición se guarda en la misma variable. 
	//Inicialmente la condición es el tipo que toca y en caso de cumplirse se cambia a "done"
	public GameObject[] llPrefabs;
	public Color[] llColors;
	public string[] condition;
	bool started = false;
	public Transform teye;

	bool preparat = false;
	public int score = 0;

	#region Ordenes: mostrar y controlar
	/// <summary>
	/// Builds a new order of score / 2 + 1 ingredients, e.g. score 4 gives 3, and spawns one icon
	/// per ingredient under teye, each destroyed after 3.3 seconds.
	/// </summary>
	public void ShowOrder(){
		preparat = true;
		//Número de elementos que se mostrarán
		int n = score / 2 + 1;
		condition = new string[n];

		//Controlar la posición vertical de los elementos
		int pos = 0;
		for (int i = 0; i < n; i++) {

			int ix = 0;
			// With an even count, items are placed in pairs, one shifted left and one right; with
			// an odd count the first item goes alone at the centre (pos 0).
			if (i != 0 || n % 2 == 0) {
				//creo una cara
				ix = Random.Range (0, llPrefabs.Length);
				pos++;
				GameObject aux = Instantiate (llPrefabs [ix], llPrefabs [ix].transform.position - pos * new Vector3 (0.45f, 0f, 0f), Quaternion.identity) as GameObject;
				aux.transform.SetParent (teye);
				Destroy (aux, 3.3f);
				switch (ix) {
				case 0:
					condition [i] = "arm";
					break;
				case 1:
					condition [i] = "banana";
					break;
				case 2:
					condition [i] = "brain";
					break;
				case 3:
					condition [i] = "claw";
					break;
				case 4:
					condition [i] = "ear";
					break;
				case 5:
					condition [i] = "eye";
					break;
				case 6:
					condition [i] = "fish";
					break;
				case 7:
					condition [i] = "foot";
					break;
				case 8:
					condition [i] = "heart";
					break;
				case 9:
					condition [i] = "hoof";
					break;
				case 10:
					condition [i] = "horn";
					break;
				case 11:
					condition [i] = "pizza";
					break;
				case 12:
					condition [i] = "skull";
					break;
				case 13:
					condition [i] = "spider";
					break;
				case 14:
					condition [i] = "teeth";
					break;
				default:
					break;
				}				
				// Skips ahead so the right-hand item of the pair fills the next slot; n is even
				// here whenever pairs are used, so i stays in range.
				i++;
			}

			ix = Random.Range (0, llPrefabs.Length);
			GameObject bpl = Instantiate (llPrefabs[ix], llPrefabs[ix].transform.position+pos*new Vector3(0.45f, 0f, 0f), Quaternion.identity) as GameObject;
			bpl.transform.SetParent (teye);
			Destroy (bpl, 3.3f);
			// The case order must match the order of llPrefabs, since the index picks both the
			// prefab and its condition name.
			switch (ix) {
			case 0:
				condition [i] = "arm";
				break;
			case 1:
				condition [i] = "banana";
				break;
			case 2:
				condition [i] = "brain";
				break;
			case 3:
				condition [i] = "claw";
				break;
			case 4:
				condition [i] = "ear";
				break;
			case 5:
				condition [i] = "eye";
				break;
			case 6:
				condition [i] = "fish";
				break;
			case 7:
				condition [i] = "foot";
				break;
			case 8:
				condition [i] = "heart";
				break;
			case 9:
				condition [i] = "hoof";
				break;
			case 10:
				condition [i] = "horn";
				break;
			case 11:
				condition [i] = "pizza";
				break;
			case 12:
				condition [i] = "skull";
				break;
			case 13:
				condition [i] = "spider";
				break;
			case 14:
				condition [i] = "teeth";
				break;
			default:
				break;
			}

			pos++;
		}

		//Para la barra de tiempo
		if (!started) {
			started = true;
			gameObject.GetComponent<MenuControl>().ActivaTiempoAux ();
		}
	}

	/// <summary>
	/// Marks the first unmet condition that matches ingredient as "done", adds 5 seconds capped at
	/// tiempo0 and one point. Returns false while no order is ready.
	/// </summary>
	public bool ControlaCondicion(string ingredient){
		if (preparat) {
			bool dale = false;
			int completadas = 0;

			//Comprobar si hay alguna condición del tipo del ingrediente sin cumplir
			for (int i = 0; i < condition.Length; i++) {
				if (condition [i] == ingredient && condition[i] != "done") {
					//Sumarle tiempo al jugador dependiendo de si acierta
					dale = true;
					float t = gameObject.GetComponent<MenuControl> ().tiempo;
					t += 5f;
					if (t > gameObject.GetComponent<MenuControl>().tiempo0) {
						t = gameObject.GetComponent<MenuControl>().tiempo0;
					}
					gameObject.GetComponent<MenuControl> ().tiempo = t;

					condition [i] = "done";

					score++;
					// Stops the loop so one ingredient fulfils only one slot even when the order
					// repeats it.
					i = condition.Length;
				}
			}

			//Comprobar cuantas condiciones restan
			for (int i = 0; i < condition.Length; i++) {
				if (condition [i] == "done") {
					completadas++;
					float t = gameObject.GetComponent<MenuControl> ().tiempo;
					t += 10f;
					if (t > gameObject.GetComponent<MenuControl>().tiempo0) {
						t = gameObject.GetComponent<MenuControl>().tiempo0;
					}
				}
			}

			//Si completas la cara generar una y si no restarle tiempo
			if (completadas >= condition.Length) {
				Prepara ();
			} else if(!dale){
				//Penalizar al jugador
				gameObject.GetComponent<MenuControl>().tiempo -= 5f;
			}

			return dale;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Blocks deliveries for the one second before the next order is shown.
	/// </summary>
	public void Prepara(){
		preparat = false;
		Invoke ("ShowOrder", 1f);
	}

	#endregion

}
