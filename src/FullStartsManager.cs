/*
 * The first instance registers itself as the static instance and, in the same Awake, destroys its
 * countStarts child and this component. Later instances only destroy themselves.
 */
using UnityEngine;

public class FullStartsManager : MonoBehaviour {

		private static FullStartsManager m_instance = null;

		public static FullStartsManager instance	
		{
				get { return m_instance;}
		}

		TextMesh m_countMobileStarts;

		void Awake() 
		{	
				if(m_instance == null)
				{				
						m_instance = this;

						Destroy(gameObject.transform.Find("countStarts").gameObject);
						Destroy(this);
				}
				else
				{
						Destroy(this);
				}				
		}

		public void SetCountStarts(int _count)
		{
		}

		public void HideCountMobileStarts()
		{
				if (m_countMobileStarts != null)
						m_countMobileStarts.transform.parent.gameObject.SetActive(false);
		}



}
