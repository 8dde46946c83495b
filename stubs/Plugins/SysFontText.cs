// Stand-in for the SysFont plugin's SysFontText: OS-font text on a quad. Here it holds its text and colour; nothing is drawn.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	[SerializeField]
	protected string _text = "";
	[SerializeField]
	protected Color _fontColor = Color.white;

	public string Text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color FontColor
	{
		get { return _fontColor; }
		set { _fontColor = value; }
	}
}
