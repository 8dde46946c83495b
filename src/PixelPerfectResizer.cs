/*
 * Holds the scene's GUI camera for the text objects that were given none (SysFontPositioner).
 */
using UnityEngine;

public class PixelPerfectResizer : MonoBehaviour
{
	public static PixelPerfectResizer instance;

	public Camera cam;

	void Awake()
	{
		instance = this;
	}
}
