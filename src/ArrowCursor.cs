/*
 * Points an arrow from the player toward a list of targets chosen by the current game mode. It
 * moves on one target each time a BagStolen, BagReturned or ChangeArrow event fires. Awake picks
 * the list for the mode, subscribes to the events and destroys the arrow if that list is missing
 * or empty. Each frame, Update moves the arrow to the player, turns it toward the target, fades it
 * near the target and pulses its size.
 */
using UnityEngine;

[System.Serializable]
public class ArrowTargets
{
	public GameMode gameMode;
	public Transform[] targets;
}
[System.Serializable]
public class ArrowCursor : MonoBehaviour {
	
	public Transform arrowBody;
	public Color color;
	public ArrowTargets[] targets;
	public Renderer arrowMat;

	private Transform[] modeTargets;
	public float pulseSpeed = 2;
	public float pulseSize = 1;
	
	private Transform player;
	
	private Transform arrow, target;
	
	private Material _mat;
	
	public static ArrowCursor instance;
	
	private int counter;
	
	public float defsize;

	private float t;
	
	void Awake(){
		instance = this;
		modeTargets = null;
		foreach(ArrowTargets entry in targets)
		{
			// If several entries share the current mode, the last one wins.
			if(entry.gameMode==Game.gameMode)
				modeTargets = entry.targets;
		}
		if(modeTargets==null || modeTargets.Length==0)
		{
			Destroy(this.gameObject);
			return;
		}

		target = modeTargets[0];
		counter=0;
		_mat = arrowMat.material;
		arrow = transform;
		player = PlayerController.instance.transform;

		EventManager.AddListener("BagStolen", new EventHandler( ChangeTarjet ));
		EventManager.AddListener("BagReturned", new EventHandler( ChangeTarjet ));
		EventManager.AddListener("ChangeArrow", new EventHandler( ChangeTarjet ));
		EventManager.AddListener("Pause", new EventHandlerArg( OnPause ));
	}

	void Update () {
		arrow.position = player.position;
		Vector3 pos = new Vector3(target.position.x,0,target.position.z);
		arrow.LookAt(pos);
		float dist = Vector3.Distance(arrow.position, target.position);
		float cdist = dist / 10;
		// Alpha is 1 at 10 units or more and eases toward 0 closer in. At 5 units, cdist is 0.5,
		// its square is 0.25 and SmoothStep gives about 0.16.
		color.a = dist< 10 ? Mathf.SmoothStep(0, 1, cdist*cdist) : 1;
		_mat.SetColor("_Color", color);
		PulseArrow();
	}

	public void ShowArrow(bool isshow){
		arrow.gameObject.SetActiveRecursively(isshow);
	}

	public void OnPause(object pause){
		arrow.gameObject.SetActiveRecursively(!(bool)pause);
	}
	
	private void ChangeTarjet()
	{
		counter++;
		Tutorial3.doimpulse = false;
		// Past the last target the arrow destroys itself. A null entry is skipped by recursing on
		// to the next index.
		if(counter>modeTargets.Length-1){
			Tutorial3.stopdoimpulse = true;
			Destroy(gameObject);
			return;
		}
		target=modeTargets[counter]; 
		if(target==null){
			ChangeTarjet();
		}
	}

	private void PulseArrow()
	{
        t += Time.deltaTime * pulseSpeed;
        float currentSize = Mathf.PingPong(t, pulseSize);
        // Scale swings between defsize and defsize plus pulseSize, and the z axis is doubled.
        float scale = currentSize+defsize;
        arrowBody.localScale = new Vector3(scale, scale, scale*2);
    }
	
	void OnDestroy()
	{
		EventManager.RemoveListener("BagStolen", new EventHandler( ChangeTarjet ));
		EventManager.RemoveListener("BagReturned", new EventHandler( ChangeTarjet ));
		EventManager.RemoveListener("ChangeArrow", new EventHandler( ChangeTarjet ));
		EventManager.RemoveListener("Pause", new EventHandlerArg( OnPause ));
	}
}
