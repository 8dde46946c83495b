/*
 * A power-up that spins in place until it is collected. Once collected, it drifts along its local
 * z axis while every child renderer fades out. After the last fade finishes, it is returned to the
 * object pool. One completion callback is counted per renderer.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {
    
    private const float destroyAfter = 2.5f;
    public float rotationSpeed =0;
    private Transform _thisTransform;
    private Renderer[] renders;
    public BonusType bonusType;
    public int duration;
    private bool taked;
    private Color glowColor;
    private int endedFades;

    void Awake()
    {
        // Caches the transform and the child renderers, because Update and SetTaken use them on
        // every call.
        _thisTransform = transform;

        renders = GetComponentsInChildren<Renderer>();
    }
	void Start () {
        taked = false;
        this.enabled = true;
        endedFades = 0;
	}

	void Update ()
    {
        _thisTransform.Rotate(0,0,rotationSpeed*Time.deltaTime);
        if (taked)
            _thisTransform.Translate(0,0,1.2f*Time.deltaTime);
	}

    /// <summary>
    /// The taked flag makes repeat calls do nothing, so the fades and the completion count start
    /// only once.
    /// </summary>
    public void SetTaken() {
        if (!taked)
        {
            taked = true;
            foreach (Renderer r in renders)
                StartCoroutine_Auto(Mathfx.FadeOut(r.material, gameObject, 0.5f, new EventHandler(DestroyThis))); 
        }
    }

    void DestroyThis() {
        endedFades++;
        // Each fade calls back once, so with three renderers the object is released on the third
        // call only.
        if (endedFades != renders.Length) return;
        this.enabled = false; 
        StopAllCoroutines(); // Прерываем все корутины
        ObjectPoolManager.DestroyPooled(gameObject);
    }

    void OnDisable()
    {
        StopAllCoroutines(); // Прерываем все корутины
    }
   
}
