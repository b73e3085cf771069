using UnityEngine;

//representa un color
public enum ItemColors
{
	RED,
	GREEN,
	BLUE
}

//representa una parte de la cara
public enum ItemTypes
{
	SKULL,
	ARM
}

public class ItemsType : MonoBehaviour 
{
	[SerializeField]
	private ItemTypes itemType;

	[SerializeField]
	private ItemColors itemColor;

	[SerializeField]
	private Renderer coloredGeometryRenderer;

	// Use this for initialization
	void Start () 
	{
		// Depends on ItemGeneric.Awake having already filled colors.
		coloredGeometryRenderer.material.color = ItemGeneric.colors[(int)itemColor];
	}

	public ItemColors GetItemColor()
	{
		return itemColor;
	}

	public ItemTypes GetItemType()
	{
		return itemType;
	}
}
