/*
 * Destroys the assigned mobile UI object on Awake, if one is set.
 */
using UnityEngine;

public class CleanupUI : MonoBehaviour 
{
		[SerializeField]
		GameObject _mobile;

		[SerializeField]
		GameObject _pc;

		void Awake()	
		{
				if (_mobile != null)					
						Destroy(_mobile);
		}

}
