/*
 * Keeps the current recipe as parallel lists of item types and colours. After Space is pressed, it
 * plays the recipe back one ingredient at a time through IngredientsManager. CheckRecipeItem is
 * called on each delivery and must receive items in recipe order. Once every entry has matched, it
 * builds a longer recipe.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeLogic : MonoBehaviour
{
	private IngredientsManager ingredientsManager;

	private int recipesCounter;

	private int ingredientsCounter;

	private int recipeLenghtMultiplier;

	private int ingredientCheckCounter;

	private int currentIngredient;

	private bool playingRecipe;

	private bool initIngredient;

	private int recipeLenght;

	private List<ItemTypes> recipeItemTypes;

	private List<ItemColors> recipeItemColors;

	#region UNITY_METHODS
	// Use this for initialization
	void Start ()
	{
		ingredientsManager = GetComponent<IngredientsManager>();

		recipesCounter = 0;

		ingredientsCounter = 0;

		ingredientCheckCounter = 0;

		// With multiplier 2, recipe length goes 1, 3, 5 as recipesCounter goes 0, 1, 2.
		recipeLenghtMultiplier = 2;

		playingRecipe = false;

		currentIngredient = 0;

		recipeItemTypes = new List<ItemTypes>();

		recipeItemColors = new List<ItemColors>();

		initIngredient = true;

		recipeLenght = recipesCounter * recipeLenghtMultiplier + 1;

		SetUpNewRecipe();	
	}
	
	// Update is called once per frame
	void Update ()
	{
		ShowRecipe();

		if(Input.GetKeyDown(KeyCode.Space) && !playingRecipe)
		{
			playingRecipe = true;
		}
	}

	#endregion

	public void SetUpNewRecipe()
	{
		recipeLenght = recipesCounter * recipeLenghtMultiplier + 1;

		ingredientCheckCounter = 0;

		recipeItemColors.Clear();
		recipeItemTypes.Clear();

		// The first recipe, with length 1, is a red skull; longer ones are drawn at random.
		if(recipeLenght == 1)
		{
			recipeItemTypes.Add(ItemTypes.SKULL);
			recipeItemColors.Add(ItemColors.RED);
		}
		else
		{
			for(int i = 0; i < recipeLenght; i++)
			{
				// The integer Random.Range excludes its upper bound, so every enum value can be
				// drawn and none past the end.
				recipeItemTypes.Add((ItemTypes)Random.Range(0, System.Enum.GetValues(typeof(ItemTypes)).Length));
				recipeItemColors.Add((ItemColors)Random.Range(0, System.Enum.GetValues(typeof(ItemColors)).Length));
			}
		}

		playingRecipe = false;

		initIngredient = true;

		ingredientsCounter = 0;
	}
	
	private void ShowRecipe ()
	{
		if(playingRecipe)
		{
			if(initIngredient)
			{
				// initIngredient makes the ingredient start once per step rather than every frame.
				ingredientsManager.SetIngredientActive(recipeItemTypes[ingredientsCounter], recipeItemColors[ingredientsCounter]);

				initIngredient = false;
			}

			// Steps on once the ingredient's idle time has expired. After the last step, playback
			// stops and rewinds to the first entry.
			if(!ingredientsManager.IsIngredientActive(recipeItemTypes[ingredientsCounter]))
			{
				ingredientsCounter++;

				initIngredient = true;

				if(ingredientsCounter >= recipeLenght)
				{
					playingRecipe = false;

					ingredientsCounter = 0;
				}
			}
		}
	}

	public bool CheckRecipeItem(ItemTypes itemType, ItemColors itemColor)
	{
		bool isGood = false;

		// A wrong item leaves ingredientCheckCounter unchanged, so that same entry must be
		// delivered again.
		if(itemType == recipeItemTypes[ingredientCheckCounter] && itemColor == recipeItemColors[ingredientCheckCounter])
		{
			isGood = true;

			ingredientCheckCounter++;

			if(ingredientCheckCounter >= recipeLenght)
			{
				recipesCounter++;
				SetUpNewRecipe();
			}
		}

		return isGood;
	}
}
