using UnityEngine;

/// <summary>
/// A display copy of one item type that spins and reports itself as playing until its timer runs
/// out.
/// </summary>
public class Ingredient : MonoBehaviour 
{
	[SerializeField]
	private ItemTypes itemType;

	[SerializeField]
	private Renderer coloredGeometryRenderer;

	private Color auxColor;
	private float counter;

	private int duration = 2;

	private bool isPlaying;

	private float rotationSpeed;

	void Awake ()
	{
		counter = 1;
	}

	void OnEnable ()
	{
		counter = 1;
	}

	// Use this for initialization
	void Start () 
	{
		// Initialize may already have run, when the manager turned this on before its first frame.
		if(isPlaying)
		{
			return;
		}

		isPlaying = false;

		auxColor = Color.white;

		counter = 1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(new Vector3(0, rotationSpeed, 0));

		counter -= Time.deltaTime;

		// The timer restarts at one second after every expiry, so isPlaying stays false until
		// Initialize is called again.
		if(counter <= 0)
		{
			isPlaying = false;

			counter = 1;
		}			
	}

	public void Initialize(Color color, float idleDuration, float rotationSpeed)
	{
		auxColor = color;
		coloredGeometryRenderer.material.color = auxColor;
		this.rotationSpeed = rotationSpeed;
		counter = idleDuration;
		isPlaying = true;
	}

	public bool IsIngredientPlaying()
	{
		return isPlaying;
	}

	public ItemTypes GetItemType()
	{
		return itemType;
	}
}
