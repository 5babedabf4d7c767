/*
 * Keeps a zoom button scaled and placed against the camera each frame, and toggles the camera's
 * zoom. The scale is the camera size divided by MainCamera.NORMAL_SIZE, capped at 1. For example,
 * sizeX 1920, offset 100, camera x 0 and width 200 give x = 0 - 960 + 100 + 0 + 1920 - 200 = 860.
 */
using UnityEngine;

public class ZoomButton : MonoBehaviour {

	private bool m_inZoom;
	
	public float m_offsetX = 100;
	public float m_offsetY;

	private RectTransform rt;
	
	private GameObject m_active;
	
	private MainCamera m_cam;

	void Start ()
	{
		m_cam = GameObject.Find("Main Camera").GetComponent<MainCamera>();

		m_active = transform.Find("active").gameObject;
		
		rt = (RectTransform)transform;
	}
	
	void Update () 
	{
		float s = m_cam.GetSize() / MainCamera.NORMAL_SIZE;

		if (s > 1)
			s = 1;

		Vector3 scale = new Vector3(s,s,s);

		transform.localScale = scale;

		float sizeX = m_cam.GetSizeX();

		Vector3 camPos = m_cam.transform.localPosition;

		float x = (1920 - sizeX)/2 - 960 + m_offsetX + camPos.x*100 ;
		float y = camPos.y*100;
		
		x += sizeX - rt.sizeDelta.x; 

		transform.localPosition = new Vector3 (x,y,transform.localPosition.z);

	}

	public void TogleZoom()
	{	
		m_inZoom = !m_inZoom;
		// The camera, the "active" marker and the flag are all switched together, so they stay in
		// step.
		m_cam.SetInZoom(m_inZoom);
		m_active.SetActive(m_inZoom);
	}
}
