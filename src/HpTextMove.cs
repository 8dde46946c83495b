/*
 * Turns a damage-number text to face the camera, lets it drift upward and fade near the top of its
 * rise, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
public class HpTextMove : MonoBehaviour {

	public float m_upY;
	public Text m_tx;
	public float m_scale;
	public float m_colorChange;

	void Start(){
		m_scale = Screen.width/800f;
		m_tx = gameObject.GetComponent<Text>();
		// The rise limit is 20 units scaled by screen width over 800; fading starts 1 scaled unit
		// above the start. At a width of 1600 (scale 2), the limit is 40 above the start and
		// fading begins at 2.
		m_upY = 20*m_scale + gameObject.transform.position.y;
		m_colorChange = m_upY -19*m_scale;
	}

	void Update(){
		gameObject.transform.rotation = Camera.main.transform.rotation;
		if(gameObject.active)
		{
			if(transform.position.y>m_upY)
			{
				Invoke("setDisable",0.15f);
			}
			else{
				transform.position = Vector3.Lerp(transform.position,transform.position+new Vector3(0,4,0),
				                                  Time.deltaTime/6);
				
				if(transform.position.y>m_colorChange){
					m_tx.color = Color.Lerp(m_tx.color, 
					    new Color(m_tx.color.r, m_tx.color.g, m_tx.color.b,0), Time.deltaTime*2);
				}
			}
		}
	}
	
	public void setDisable(){
		Destroy(this.gameObject);
	}

}
