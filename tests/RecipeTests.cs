/*
 * Drives the scene "recipe" and its RecipeLogic through Juego's commands. Steps presses Space and
 * samples the display frame by frame to learn the current recipe's steps in order. The tests use
 * those steps to choose which item is due now and which is not, then deliver it by carrying or by
 * calling CheckRecipeItem directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Juego;

/// <summary>Scene "recipe", the prototype: what the player does in it and CheckRecipeItem's order rule.</summary>
public class RecipeTests
{
	/// <summary>Space, then each step that the displays show, as "TYPE colour".</summary>
	static List<string> Steps()
	{
		var steps = new List<string>();
		string last = "off", screen = Say("key Space");
		// 500 frames of 0.02 s give a 10 s window. A step is counted only when the display turns
		// on from off, so a step held over many frames counts once.
		for (int frame = 0; frame < 500; frame++, screen = Say("wait 0.02"))
		{
			// Takes the text after "recipe display:" on the current screen.
			string shown = Regex.Match(screen, "recipe display: (.*)").Groups[1].Value.Trim();
			if (shown != "off" && last == "off")
				steps.Add(shown);
			last = shown;
		}
		return steps;
	}

	[Fact]
	public void The_first_recipe_is_a_red_skull_and_each_finished_one_brings_one_two_steps_longer()
	{
		Load("recipe");
		Assert.Equal(new[] { "SKULL red" }, Steps());
		// Finishing the one-step first recipe brings one of 1 + 2 = 3 steps.
		Assert.True(Get<RecipeLogic>("recipe").CheckRecipeItem(ItemTypes.SKULL, ItemColors.RED));
		Assert.Equal(3, Steps().Count);
	}

	[Fact]
	public void Space_shows_each_step_in_its_colour_spinning_until_its_time_runs_out()
	{
		Load("recipe");
		Assert.Contains("recipe display: off", Say("wait 0"));
		Assert.Contains("recipe display: SKULL red", Say("key Space"));
		var display = GameObject.Find("SKULL").transform;
		var turned = display.forward;
		Say("wait 0.1");
		Assert.NotEqual(turned, display.forward);
		// Counted after the 0.1 s already waited, so each step shows for 2 s.
		Assert.Equal(1.9f, Until(s => s.Contains("recipe display: off")), 1);
		Assert.Contains("recipe display: off", Say("wait 1"));
	}

	[Fact]
	public void A_right_item_in_the_trigger_hides_and_moves_the_step_on_and_a_wrong_one_stays()
	{
		Load("recipe");
		string seen = Carry("red skull", "trigger");
		Assert.Contains("item in", seen);
		Assert.EndsWith("hidden: red skull", seen);

		// The red skull is gone now, so a recipe that starts with it can't be delivered here.
		string right = "red skull";
		// "SKULL red" reversed and lowered becomes "red skull", the item's name. New recipes are
		// drawn, at most 20, until the first step is something other than the red skull.
		for (int tries = 0; right == "red skull" && tries < 20; tries++)
			if ((right = string.Join(" ", Steps()[0].Split(' ').Reverse()).ToLowerInvariant()) == "red skull")
				Get<RecipeLogic>("recipe").SetUpNewRecipe();
		// Whichever of the two items differs from the due one.
		string wrong = new[] { "green skull", "red arm" }.First(i => i != right);
		seen = Carry(wrong, "trigger");
		Assert.Contains("item in", seen);
		Assert.EndsWith("hidden: red skull", seen);
		Assert.EndsWith("hidden: red skull, " + right, Carry(right, "trigger"));
	}

	[Fact]
	public void A_right_item_with_no_parent_hides_itself()
	{
		Load("recipe");
		var skull = GameObject.Find("red skull");
		// Moves the transform holding the first collider found out from under the skull and gives
		// the skull its own collider, so that the trigger meets the skull object itself.
		skull.GetComponentsInChildren<Collider>()[0].transform.SetParent(null);
		skull.AddComponent<Collider>();
		skull.transform.position = GameObject.Find("trigger").transform.position;
		Assert.EndsWith("hidden: red skull", Say("wait 0.1"));
	}

	[Fact]
	public void CheckRecipeItem_refuses_a_right_item_out_of_turn()
	{
		Load("recipe");
		var logic = Get<RecipeLogic>("recipe");
		logic.CheckRecipeItem(ItemTypes.SKULL, ItemColors.RED);
		var steps = Steps();
		// Redraws the recipe, at most 20 times, until it has two different steps, so that a later
		// step differs from the current one.
		for (int tries = 0; steps.Distinct().Count() == 1 && tries < 20; tries++)
		{
			logic.SetUpNewRecipe();
			steps = Steps();
		}
		var later = steps.First(s => s != steps[0]).Split(' ');
		var now = steps[0].Split(' ');
		// The display shows colours in lower case, so they are parsed ignoring case.
		Assert.False(logic.CheckRecipeItem(Enum.Parse<ItemTypes>(later[0]), Enum.Parse<ItemColors>(later[1], true)));
		Assert.True(logic.CheckRecipeItem(Enum.Parse<ItemTypes>(now[0]), Enum.Parse<ItemColors>(now[1], true)));
	}
}
