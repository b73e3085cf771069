using UnityEngine;

public class ItemsTrigger : MonoBehaviour 
{
	private RecipeLogic recipeLogic;

	// Use this for initialization
	void Start () 
	{
		recipeLogic = GetComponentInParent<RecipeLogic>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// Hides the item's parent (the item itself where it has none) only on a correct delivery; the
	/// item must have ItemsType on itself or a parent.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Item")
		{
			if(recipeLogic.CheckRecipeItem(other.GetComponentInParent<ItemsType>().GetItemType(), other.GetComponentInParent<ItemsType>().GetItemColor()))
			{
				(other.transform.parent ? other.transform.parent : other.transform).gameObject.SetActive(false);
			}

			Debug.Log("item in");
		}
	}
}
