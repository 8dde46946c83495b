/*
 * Makes a renderer's material pulse between black and gray, but only in the mode set by inmode; in
 * other modes it destroys itself at Start. With pulseStep 0 the pulse starts at once. Otherwise
 * each listenAction event raises counter, and the event whose count equals pulseStep starts the
 * pulse. Any other count stops it, after which the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Pulsar : MonoBehaviour
{
    public int pulseStep;
    public GameMode inmode;
    public string listenAction;

    public Renderer render;

    public float impulseSpeed;

    int counter;
    Material mat;
    WaitForSeconds pause;
    bool doimpulse;

    void Start()
    {
        if (Game.gameMode != inmode)
        {
            Destroy(gameObject);
            return;
        }

        pause = new WaitForSeconds(impulseSpeed);
        mat = render.material;

        counter = 0;
        if (pulseStep == 0)
        {
            doimpulse = true;
            StartCoroutine_Auto(ImpulseTheMaterial(Color.black, Color.gray, mat));
        }

        // Subscribed even when pulseStep is 0, so a later event still stops the pulse.
        EventManager.AddListener(listenAction, OnChangeState);
    }


    void OnChangeState()
    {
        counter++;

        // With pulseStep 3, events 1 and 2 clear the flag, event 3 starts the pulse, and event 4
        // clears it again so the loop ends.
        if (counter == pulseStep)
        {
            doimpulse = true;
            StartCoroutine_Auto(ImpulseTheMaterial(Color.black, Color.gray, mat));
        }
        else
        {
            doimpulse = false;
        }
    }

    /// <summary>
    /// Also runs when the object is destroyed, so the listener never outlives it.
    /// </summary>
    void OnDisable()
    {
        EventManager.RemoveListener(listenAction, OnChangeState);
    }

    IEnumerator ImpulseTheMaterial(Color from, Color to, Material mat)
    {
        // Each pass fades over impulseSpeed and waits as long, so one cycle takes 2 *
        // impulseSpeed. The flag is read only here, so a stop takes effect after the current
        // cycle.
        while (doimpulse)
        {
            StartCoroutine_Auto(Mathfx.LerpColor(from, to, impulseSpeed, mat, to));
            yield return pause;
            StartCoroutine_Auto(Mathfx.LerpColor(to, from, impulseSpeed, mat, from));
            yield return pause;
        }

        Destroy(gameObject);
    }
}
