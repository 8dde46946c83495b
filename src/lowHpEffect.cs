/*
 * Pulses an attached Image's alpha up and down between about 0.3 and 0.91 each frame while the
 * GameObject is active.
 */
using UnityEngine;
using UnityEngine.UI;
public class lowHpEffect : MonoBehaviour {
	bool m_fadeOutState;
	Image m_image;

	void Start () {
		m_fadeOutState = true;
		m_image = gameObject.GetComponent<Image>();
	}

	void Update () {
		if(gameObject.active)
		{
			// The direction flips at the bounds: at or below 0.3 it lerps toward 1, and at or
			// above 0.91 toward 0. A factor of deltaTime*10 closes about 17% of the gap per frame
			// at 60 fps.
			if(m_image.color.a <= 0.3f)
			{
				m_fadeOutState = false;
			}
			else if(m_image.color.a >= 0.91f)
			{
				m_fadeOutState = true;
			}

			if(!m_fadeOutState)
			{
				m_image.color = Color.Lerp(m_image.color, 
				                           new Color(
					m_image.color.r,
					m_image.color.g,
					m_image.color.b,
					1) ,              
				                           Time.deltaTime * 10 );
			}
			else
			{
				m_image.color = Color.Lerp(m_image.color, 
				                           new Color(
					m_image.color.r,
					m_image.color.g,
					m_image.color.b,
					0) ,              
				                           Time.deltaTime * 10 );
			}
		}
	}
}
