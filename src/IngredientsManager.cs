/*
 * Finds every Ingredient below this object at start and hides them all. It then shows and colours
 * the ones of a requested type and reports whether one of that type is still playing. RecipeLogic
 * calls SetIngredientActive once per recipe step and then polls IsIngredientActive each frame, and
 * that poll also hides the ingredient once its idle time has run out.
 */
using UnityEngine;

public class IngredientsManager : MonoBehaviour 
{
	private Ingredient[] ingredients;

	[SerializeField]
	private float ingredientRotationSpeed;

	[SerializeField]
	private float ingredientDuration;

	// Use this for initialization
	void Start () 
	{
		// Filled in Start, so both public methods rely on Start having already run.
		ingredients = GetComponentsInChildren<Ingredient>();

		for(int indexIngredients = 0; indexIngredients < ingredients.Length; indexIngredients++)
		{
			ingredients[indexIngredients].gameObject.SetActive(false);
		}
	}

	public void SetIngredientActive(ItemTypes itemType, ItemColors itemColor)
	{
		for(int indexIngredients = 0; indexIngredients < ingredients.Length; indexIngredients++)
		{
			if(ingredients[indexIngredients].GetItemType() == itemType)
			{
				ingredients[indexIngredients].gameObject.SetActive(true);

				// The itemColor enum value is the index into ItemGeneric.colors, so RED, GREEN and
				// BLUE map to 0, 1 and 2.
				ingredients[indexIngredients].Initialize(ItemGeneric.colors[(int)itemColor], ingredientDuration, ingredientRotationSpeed); 
			}
		}
	}

	public bool IsIngredientActive(ItemTypes itemType)
	{
		bool isIngredientActive = false;

		for(int indexIngredients = 0; indexIngredients < ingredients.Length; indexIngredients++)
		{
			if(ingredients[indexIngredients].GetItemType() == itemType)
			{
				// If several children share the type, the last one checked decides the returned
				// value.
				isIngredientActive = ingredients[indexIngredients].IsIngredientPlaying();

				if(!isIngredientActive)
				{
					ingredients[indexIngredients].gameObject.SetActive(false);
				}
			}
		}

		return isIngredientActive;
	}
}
