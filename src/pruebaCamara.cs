/*
 * While tembleke is set, shakes the main camera for about 0.2 seconds by jittering its position
 * and rotation each frame. When it stops, it writes back the position and rotation saved by the
 * last Temblar call.
 */
using UnityEngine;

public class pruebaCamara : MonoBehaviour 
{
	private Vector3 posicionInicial;

	private Quaternion rotacionInicial;

	private bool tembleke;
	
	private float tiempo;

	// Update is called once per frame
	void Update () 
	{
		if(tembleke)
		{
			 Temblar();

			tiempo += Time.deltaTime;

			if(tiempo > 0.2)
			{
				SetTembleke(false);
			}
		}
	}

	private void SetTembleke(bool boolean)
	{
		tembleke = boolean;

		tiempo = 0;

		if(!boolean)
		{
			Camera.main.transform.position = posicionInicial;

			Camera.main.transform.rotation = rotacionInicial;
		}
	}

	private void Temblar()
	{
		posicionInicial = Camera.main.transform.position;

		rotacionInicial = Camera.main.transform.rotation;

		// The integer Random.Range excludes its maximum, so xx is -2..1 and yy is -30..29 before
		// scaling by deltaTime.
		float xx = Random.Range(-2,2);
		float yy = Random.Range(-30,30);

		Camera.main.transform.Rotate(yy*Time.deltaTime,yy*Time.deltaTime,yy*Time.deltaTime);
		Camera.main.transform.position = posicionInicial+new Vector3(xx*Time.deltaTime,xx*Time.deltaTime,xx*Time.deltaTime);
	}
}
