/*
 * Scales the attached GUITexture's pixel inset once at Start by Screen.width/480, so an inset
 * authored for a 480 px width grows proportionally; a 960 px screen doubles all four values.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class GUITextureButton : MonoBehaviour
{
	
	void Start()
	{
		AdjustResolution(GetComponent<GUITexture>());
	}
	

	static void AdjustResolution(GUITexture obj) {
		float resizeCoef = (float)Screen.width / 480.0f;

		obj.pixelInset = new Rect (obj.pixelInset.x*resizeCoef, obj.pixelInset.y*resizeCoef, obj.pixelInset.width*resizeCoef, obj.pixelInset.height*resizeCoef);
	}
}
