/*
 * Patrols the water surface between minX and maxX, turning at the limits or on "fish" triggers.
 * When PlayerScript sets onWater it faces the player. Touching the player calls Jump: it sets
 * goDown and dead and throws the shark up. Update then pulls the player to the shark's fourth
 * child until the shark drops below y = -6.4. There it freezes, faces sideways and restarts
 * particles, collider and the player's splash. The shark skin swaps the shark meshes for the
 * monkey mesh.
 */
using UnityEngine;

public class SharkScript : MonoBehaviour
{
    /// <summary>
    /// +1 moves and faces along +x, -1 along -x.
    /// </summary>
    private int direction = 1;
    [SerializeField]
    private float speed = 4;
    [SerializeField]
    private float maxX = 6;
    [SerializeField]
    private float minX = -19;
    [SerializeField]
    private Transform player;
    private Rigidbody rig;
    [SerializeField]
    private ParticleSystem monkeyOnWater;
    [SerializeField]
    private GameObject[] sharkMesh;
    [SerializeField]
    private GameObject monkeyMesh;

    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        if (StaticVars.skin == Skin.shark)
        {
            sharkMesh[0].SetActive(false);
            sharkMesh[1].SetActive(false);
            monkeyMesh.SetActive(true);
            GetComponent<Animator>().enabled = false;
        }
    }

    void Start()
    {
        GameManager.allSceneObjects.Add(transform);
        // Clears the shared dive and water flags at scene start.
        StaticVars.goDown = false;
        StaticVars.onWater = false;
    }
	void Update() {
        if (StaticVars.goDown)
        {
            if (transform.position.y < -6.4f)
            {
                // Becoming kinematic makes this landing block run once per dive.
                if (!rig.isKinematic)
                {
                    rig.isKinematic = true;
                    rig.velocity = Vector3.zero;
                    rig.angularVelocity = Vector3.zero;
                    transform.rotation = Quaternion.Euler(0, 90 * direction, 0);
                    ParticleSystem.EmissionModule e1 = transform.GetChild(2).GetComponent<ParticleSystem>().emission;
                    e1.enabled = true;
                    GetComponent<BoxCollider>().enabled = true;
                    ParticleSystem.EmissionModule e2 = monkeyOnWater.emission;
                    e2.enabled = true;

                    Transform splash = player.GetComponent<PlayerScript>().splash;
                    splash.gameObject.SetActive(false);
                    splash.position = new Vector3(transform.position.x, -5.618f, transform.position.z);
                    splash.gameObject.SetActive(true);
                }
                return;
            }
            // Factor 20 per second drags the player tightly along with the flying shark.
            player.position = Vector3.Lerp(player.position, transform.GetChild(3).position, Time.deltaTime * 20);
            return;
        }
        // Outside a dive the shark is pinned to the water line each frame.
        if (transform.position.y != -5.503f)
        {
            Vector3 pos = transform.position;
            pos.y = -5.503f;
            transform.position = pos;
        }
        if (StaticVars.onWater)
        {
            Vector3 diff = transform.position - player.position;
            // The player to the right gives diff.x < 0, so direction 1 heads towards it; equal x
            // yields Sign 1 and direction -1.
            direction = -(int)Mathf.Sign(diff.x);
            transform.forward = Vector3.right * direction;
            // Consumed so the shark turns only once per water landing.
            StaticVars.onWater = false;
        }
        if (transform.position.x < minX)
        {
            direction = 1;
            transform.forward = Vector3.right;
        }
        else if (transform.position.x > maxX)
        {
            direction = -1;
            transform.forward = Vector3.left;
        }
        transform.position += Vector3.right * direction * speed * Time.deltaTime;
    }

    void Jump()
    {
        // Both the trigger and collision paths call this; the flag makes the second call return.
        if (StaticVars.goDown) return;
        StaticVars.goDown = true;
        StaticVars.dead = true;
        ParticleSystem.EmissionModule e1 = transform.GetChild(2).GetComponent<ParticleSystem>().emission;
        e1.enabled = false;
        ParticleSystem.EmissionModule e2 = monkeyOnWater.emission;
        e2.enabled = false;

        transform.rotation = Quaternion.Euler(-45, direction * 90, 0);
        rig.isKinematic = false;
        // Impulse of size 3 up and forward at 45 degrees, with the collider off so no new contacts
        // fire mid-air.
        rig.AddForce(new Vector3(0.707f * direction, 0.707f, 0) * 3, ForceMode.Impulse);
        rig.angularVelocity = -direction * Vector3.forward * 2;
        GetComponent<BoxCollider>().enabled = false;
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            Jump();
        }
        if (coll.tag == "fish")
        {
            direction *= -1;
            transform.forward = Vector3.right * direction;
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            AchievementsManager.instance.ReportHiddenAchievement(AchievementsNames.sharkair);
            Jump();
        }
    }
}
