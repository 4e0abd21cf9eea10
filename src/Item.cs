/*
 * Taking the item gives the Interface the prefab loaded as Items/nameItem, then destroys this
 * object.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public string nameItem;
	public Sprite iconItem;

	public void TakeItem()
	{
		GameObject.FindWithTag("Interface").GetComponent<Interface>().AddItem(Resources.Load("Items/" + nameItem) as GameObject);
		Destroy(gameObject);
	}
}
