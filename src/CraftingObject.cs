/*
 * Tags a scene object with an ItemType set in the inspector.
 */
using UnityEngine;

public class CraftingObject : MonoBehaviour
{
	public ItemType currentType;
	
}
