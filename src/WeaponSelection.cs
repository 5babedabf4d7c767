/*
 * PlacementGrid ignores selection from this object's Start until it is destroyed, if the grid
 * still exists at that point.
 */
using UnityEngine;

public class WeaponSelection : MonoBehaviour 
{
	void Start() 
	{	
		GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().IgnoreSelection();
	}

	void OnDestroy()
	{
		if(GameObject.Find("PlacementGrid") != null) 
			GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().StopIgnoreSelection();
	}
}
