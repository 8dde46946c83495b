/*
 * Keeps a darkness overlay placed on the camera's line of sight to the player, and handles two
 * doors around game start. Start gives the renderer its own material instance and closes the
 * doors. In Defend and Attack modes it hides the overlay and its lights, and it subscribes
 * OpenTheDoor to GameStarted, which OnDestroy removes. The doors open on that event only in
 * Deathmatch.
 */
using UnityEngine;

public class Night : MonoBehaviour
{
    public GameObject[] lights;

    public static Night instance;


    public Door door1;
    public Door door2;

    public Camera mainCamera;

    public Material mat;
    public float z;
    public float nightHeight;
    public float nightSize;

    Transform player;
    Transform thisTransform;

    void Start()
    {
        Debug.Log("init night");
        player = PlayerController.instance.transform;
        instance = this;

        // mat then refers to this object's own instance.
        Material newAlloc = Instantiate(GetComponent<Renderer>().material) as Material;
        GetComponent<Renderer>().material = newAlloc;
        mat = newAlloc;
        thisTransform = transform;

        if (door1)
            door1.CloseDoor();

        if (door2)
            door2.CloseDoor();

        if (Game.gameMode == GameMode.Defend || Game.gameMode == GameMode.Attack)
        {
            HideNight();
        }

		if(GetComponent<Renderer>()){
        	GetComponent<Renderer>().enabled = true;
		}

        EventManager.AddListener("GameStarted", OpenTheDoor);
    }

    void Update()
    {
        Vector3 playerScreenPos = mainCamera.WorldToScreenPoint(player.position);
        Ray ray = mainCamera.ScreenPointToRay(playerScreenPos);
        Vector3 add = new Vector3(0, 0, z);

        // The overlay sits nightHeight along the ray from the camera toward the player, shifted by
        // z, so it follows the player on screen.
        thisTransform.position = mainCamera.transform.position + ray.direction * nightHeight + add;
    }

    void HideNight()
    {
        foreach (var item in lights)
        {
            if (item != null)
            {
                // Null entries are skipped.
                item.SetActiveRecursively(false);
            }
        }

        GetComponent<Renderer>().enabled = false;
        // Once inactive, Update stops, so the overlay no longer follows the player.
        gameObject.active = false;
    }

    void OpenTheDoor()
    {
        if (Game.gameMode != GameMode.Deathmatch)
            return;

        if (door1)
            door1.OpenDoor();

        if (door2)
            door2.OpenDoor();
    }

    void OnDestroy()
    {
        EventManager.RemoveListener("GameStarted", OpenTheDoor);
    }
}
