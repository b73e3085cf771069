/*
 * Builds a random recipe of types and colours with recipesCounter * 3 + 1 entries. It appends to
 * lists created in Start, so Start must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowRecipe : MonoBehaviour 
{
	private const int recipeLenghtMultiplier = 3;

	private int recipesCounter;

	private int currentRecipe;

	private List<ItemTypes> recipeItemTypes;

	private List<ItemColors> recipeItemColors;

	// Use this for initialization
	void Start () 
	{
		recipeItemTypes = new List<ItemTypes>();

		recipeItemColors = new List<ItemColors>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetUpNewRecipe()
	{
		// At recipesCounter 0 this adds one entry; at 1 it adds four.
		for(int i = 0; i < (recipesCounter * recipeLenghtMultiplier + 1); i++)
		{
			recipeItemTypes.Add((ItemTypes)Random.Range(0, System.Enum.GetValues(typeof(ItemTypes)).Length));
			recipeItemColors.Add((ItemColors)Random.Range(0, System.Enum.GetValues(typeof(ItemColors)).Length));
		}
	}
}
