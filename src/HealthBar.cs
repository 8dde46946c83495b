/*
 * Health bar that scales a bar along x and tints it from red to green. UpdateHealthShow sets the
 * goal and colour at once, and Update eases the width toward that goal.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Transform bar;

    private Material mat;
    private float health_lerp = 1f;
    private float health_cur = 1f;
    private float health_lerp_speed = 6f;
    private float defScale;
    private Vector3 curentScale;
    private Vector3 firstScale;

    void Awake()
    {
        mat = bar.GetComponent<Renderer>().material;
        firstScale = bar.localScale;
    }
    
    void Start()
    {
        bar.localScale = firstScale;
        curentScale = firstScale;
        defScale = curentScale.x;
    }
    
    void Update()
    {
        if (health_lerp == health_cur)
        {
            return;
        }
        // A factor of 6×deltaTime closes about 10% of the gap per frame at 60 fps. The early
        // return applies only when the values match exactly.
        health_lerp = Mathf.Lerp(health_lerp, health_cur, health_lerp_speed * Time.deltaTime);
        curentScale.x = defScale * health_lerp;
        bar.localScale = curentScale;
    }

    public void UpdateHealthShow ( float percent)
    {
        health_cur = percent;
        Color c = Color.Lerp(Color.red, Color.green, percent);
        mat.SetColor("_Color", c);
    }
}
