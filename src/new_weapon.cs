/*
 * HideMe asks the NewWeapons component on its parent to hide the last weapon.
 */
using UnityEngine;

public class new_weapon : MonoBehaviour {
	
	
	public void HideMe ()
	{
		transform.parent.gameObject.GetComponent<NewWeapons>().HideLastWeapon();
	}
}
