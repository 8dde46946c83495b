/*
 * Runs a single planted bomb. Awake registers the static instance, detaches the bomb and its
 * marker from their parents, scales the radius sphere and hides the bomb. StartIt shows a
 * countdown that drops once per second while the sphere's colour pulses. When the count passes
 * zero, the bomb damages the money truck and every collider within half the radius. PowerOff then
 * stops the timers, hides the bomb, shows the marker again and clears Game.c4planted. OnDestroy
 * also removes the detached marker.
 */
using UnityEngine;
using System.Collections;

public class C4 : MonoBehaviour
{

    public static C4 instance;

    public int time;
    public int damage;

    public float radius;
    public GameObject sphere;
    public GameObject explose;
    public GameObject c4point;

    public TextMesh timerText;

    private Material sphereMat;

    private int curentTime;

    private Color brightcolor;
    private Color fullalpha;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        transform.parent = null;

        sphere.transform.localScale *= radius;
        sphereMat = sphere.GetComponent<Renderer>().material;

        gameObject.SetActive(false);

        c4point.active = true;
        c4point.transform.parent = null;

        // The pulse runs between the material's starting colour and the same colour with zero
        // alpha.
        brightcolor = sphereMat.GetColor("_Color");
        fullalpha = brightcolor;
        fullalpha.a = 0f;
    }

    public void StartIt()
    {
        curentTime = time;
        timerText.gameObject.active = true;
        timerText.text = curentTime.ToString();

        // Cancelling and stopping first keeps a restarted bomb from running two countdowns or pulses at once.
        CancelInvoke();
        StopAllCoroutines();

        InvokeRepeating("CountDown", 1f, 1f);

   

        StartCoroutine(ImpulseTheMaterial(brightcolor, fullalpha, sphereMat, 0.5F));
    }

    public void PowerOff()
    {

        StopAllCoroutines();

        CancelInvoke();

        gameObject.SetActive(false);
        c4point.active = true;
        timerText.gameObject.active = false;


		Game.c4planted = false;
    }

    private void CountDown()
    {
        curentTime--;

		MusicPlay.getInstance().setAudioSourceVol("C4TimeCounter", 0, 1);

        timerText.text = curentTime.ToString();

        // With time 5 the text shows 5, then 4 down to 0. The blast comes on the sixth tick, when
        // the count reaches -1, about six seconds after StartIt.
        if (curentTime < 0)
        {
			MusicPlay.getInstance().setAudioSourceVol("C4Boom", 0, 1);

            MoneyTruck.instance.MakeDamage(damage);
            DamageAround();
            PowerOff();
        }
    }

    private void DamageAround()
    {

        GameObject newExplosion = Instantiate(explose, transform.position, explose.transform.rotation) as GameObject;

        CameraControll.shakeInt = 0.25f;

        newExplosion.transform.localScale *= 2f;

        // Each collider hit gets its own BulletParams, carrying the damage and the bomb's position
        // as the source.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius * 0.5f, 5120);

        foreach (Collider col in hitColliders)
        {
            BulletParams param = new BulletParams();
            param.damage = this.damage;
            param.from = transform.position;

            col.transform.SendMessage("Damage", param, SendMessageOptions.DontRequireReceiver);
        }
    }

    private IEnumerator ImpulseTheMaterial(Color from, Color to, Material mat, float impulseSpeed)
    {
        while (true)
        {
            StartCoroutine(Mathfx.LerpColor(from, to, impulseSpeed, mat, to));
            yield return new WaitForSeconds(impulseSpeed);
            StartCoroutine(Mathfx.LerpColor(to, from, impulseSpeed, mat, from));
            yield return new WaitForSeconds(impulseSpeed);
        }
    }

    void OnDestroy()
    {
        Destroy(c4point.gameObject);
    }
}
