/*
 * Runs the player on a chain of ropes. On a rope hit the rigidbody turns kinematic and Update
 * slides the body down the rope's nested segment transforms; a tap at the bottom detaches it with
 * a diagonal impulse. Hitting "ground" starts a floating water death. Hitting other colliders can
 * flag a coming fatal hit. Too much speed, dropping below y = -10 or lingering in contact ends the
 * run. Run state is shared through StaticVars flags that this script and others read and write,
 * and Revive restores the run at the last rope's spawn point.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    [SerializeField]
    private float jumpForce = 8;
    [SerializeField]
    private GameManager gameManager;
    [SerializeField]
    private Animator ani;
    private AudioSource au;
    /// <summary>
    /// SkinScript on the same object replaces these three clips with the chosen skin's set in its
    /// Awake.
    /// </summary>
    public AudioClip[] sounds;
    public AudioClip coinCollectSound;
    public AudioClip collisionSound;
    [SerializeField]
    private AudioClip deadBurla;
    [SerializeField]
    private GameObject waterEffect;
    /// <summary>
    /// Segment the body slides from; nextJoin is its first child, lastRope the rope last caught,
    /// which Revive uses.
    /// </summary>
    private Transform ropeJoin;
    private Transform nextJoin;
    private RopeScript lastRope;

    [HideInInspector]
    public Rigidbody rig;
    /// <summary>
    /// Seconds of contact with colliders other than rope or ground; above 2 while not on a rope the
    /// run ends.
    /// </summary>
    private float timeColliding;
    /// <summary>
    /// Grows by 5 per second, so each segment-to-segment slide takes 0.2 s before Lerp clamps at 1.
    /// </summary>
    private float lerpTimer;
    /// <summary>
    /// Starts at 0 and grows by 400 degrees per second as an extra pitch spin while sliding. It is
    /// set to -10 at the rope's bottom and stays negative until Revive; while negative, catches
    /// score and the fall or contact death check can fire.
    /// </summary>
    private float slideRotation;
    private bool onBottom;

    [HideInInspector]
    public bool revived;
    /// <summary>
    /// Set on water contact; Update then only eases the mesh child to a fixed offset and skips all
    /// other logic.
    /// </summary>
    private bool gotoCenter;
    [HideInInspector]
    public Transform splash;
    [HideInInspector]
    public bool canPass;
    private ObstacleScript nextObstacle;
    /// <summary>
    /// Mesh child offset that Revive restores after gotoCenter moved it.
    /// </summary>
    private Vector3 meshPosition = new Vector3(-0.45f, -0.19f, -0.138f);
    [SerializeField]
    private GameObject tapNow;
    [SerializeField]
    private AudioSource coinSound;
    [SerializeField]
    private GameObject coinParticleSystem;

    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        au = GetComponent<AudioSource>();
        // Starting as jumping lets the first rope contact count as a landing.
        StaticVars.jumping = true;
        onBottom = false;

        StaticVars.dead = false;
        StaticVars.onWater = false;
        // Second child; Splash detaches it into world space and Revive re-parents it.
        splash = transform.GetChild(1);
        TimeScaleReset();
        StaticVars.killer = "water";
    }

    void Start()
    {
        GameManager.allSceneObjects.Add(transform);
    }

    void Update()
    {
        if (!StaticVars.gameStarted && StaticVars.goDown) return;

        if (gotoCenter)
        {
            transform.GetChild(0).localPosition = Vector3.Lerp(transform.GetChild(0).localPosition,
                                                               new Vector3(-0.126f, -0.257f, 0), Time.deltaTime*5);
            return;
        }
        // Comparing squared speed with 10*10 avoids a square root: any speed above 10 units/s
        // kills, with GameOver one second later.
        if (rig.velocity.sqrMagnitude > 10*10 && !StaticVars.dead)
        {
            StaticVars.dead = true;

            AchievementsManager.instance.ReportHiddenAchievement(AchievementsNames.turbomonkey);
            ani.Play("Dead");
            if (!IsInvoking("GameOver"))
                Invoke("GameOver", 1);
        }
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        if (ropeJoin != null && !onBottom)
        {
            // Each segment's first child is the next one down; a segment with no children is the
            // rope's bottom.
            if (ropeJoin.childCount>0)
            {
                if (nextJoin == null)
                {
                    nextJoin = ropeJoin.GetChild(0);
                }
                lerpTimer += Time.deltaTime*5;
                pos = Vector3.Lerp(ropeJoin.position, nextJoin.position, lerpTimer);
                rot = Quaternion.Lerp(ropeJoin.rotation, nextJoin.rotation, lerpTimer);
                if (slideRotation >= 0)
                {
                    slideRotation += Time.deltaTime * 400;
                    rot *= Quaternion.Euler(slideRotation, 0, 0);
                }
                
                // Lerp clamps t to 1, so once lerpTimer passes 1 pos equals nextJoin.position and
                // the slide moves on to the following segment.
                if (pos == nextJoin.position)
                {
                    ropeJoin = nextJoin;
                    nextJoin = null;
                    lerpTimer = 0;
                }
            }
            else
            {
                pos = ropeJoin.position;
                rot = ropeJoin.rotation;
                // Going negative disables the extra spin on all later ropes until Revive.
                slideRotation = -10;
                onBottom = true;
            }
        }

        // Only while holding a rope: not jumping, kinematic and a segment set.
        if (!StaticVars.jumping && rig.isKinematic && ropeJoin != null)
        {
            if (onBottom)
            {
                // Parenting to the bottom segment makes the rope's animation carry the body.
                if (transform.parent == null)
                    transform.parent = ropeJoin;

                // Eases to the segment origin with a -90 z roll; within 0.001 squared distance
                // (about 0.03 units) it snaps exactly, and once at zero nothing is written.
                if (transform.localPosition.sqrMagnitude > 0.001f)
                {
                    transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero,
                                                            Time.deltaTime * 5);
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0, 0, -90),
                                                           Time.deltaTime*5);
                }
                else if (transform.localPosition.sqrMagnitude != 0)
                {
                    transform.localPosition = Vector3.zero;
                    transform.localRotation = Quaternion.Euler(0, 0, -90);
                }
            }
            else
            {
                // While sliding, follow the interpolated segment pose quickly with the same -90
                // roll.
                transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 30);
                transform.rotation = Quaternion.Lerp(transform.rotation, rot * Quaternion.Euler(0, 0, -90),
                                                    Time.deltaTime * 30);
            }
        }
        else if (transform.position.y < -10 || timeColliding > 2)
        {
            // A slideRotation of 0, at run start or right after Revive, suppresses this death.
            if (!IsInvoking("GameOver") && slideRotation != 0)
            {
                ani.Play("Dead");
                GameOver();          
            }
        }


        bool canPassNow = false;
        // In the tutorial jumps fire by themselves once both this canPass and the obstacle's
        // canPass are true.
        if (StaticVars.tutorial && nextObstacle != null)
        {
            canPassNow = nextObstacle.canPass && canPass;
            // Time stays frozen after each tutorial jump until a tap.
            if (Time.timeScale == 0 && Input.GetButtonDown("Fire1"))
            {
                TimeScaleReset();
                tapNow.SetActive(false);
            }
        }

        // The pause corner is the right 6% and top 18% of the screen; on 1920x1080 that is x >
        // 1804.8 and y > 885.6.
        bool pausePress = Input.mousePosition.x/Screen.width>0.94f && Input.mousePosition.y/Screen.height>0.82f && StaticVars.gameStarted;

        if ((Input.GetButtonDown("Fire1") && pausePress) || 
           (Input.GetKeyDown(KeyCode.Escape) && !StaticVars.paused && StaticVars.gameStarted))
        {
            PauseScreenScript.Instance.Pause();
        }

        // A tap in the pause corner never also jumps.
        if (!pausePress)
        {
            if ((Input.GetButtonDown("Fire1") && !StaticVars.tutorial) || canPassNow)
            {
                // Jumps start only from a rope's bottom while alive and not paused.
                if (!StaticVars.jumping && onBottom && !StaticVars.dead && !StaticVars.paused)
                {
                    canPass = false;
                    transform.parent = null;
                    rig.isKinematic = false;

                    StaticVars.jumping = true;

                    // 0.707 is about 1/sqrt(2), giving a unit diagonal.
                    rig.AddForce(new Vector3(0.707f, 0.707f, 0) * jumpForce, ForceMode.Impulse);
                    rig.angularVelocity = -Vector3.forward*1.1f;
                    timeColliding = 0;
                    ani.SetBool("grabbing", false);
                    ani.SetBool("jumping", true);
                    ropeJoin = null;
                    onBottom = false;
                    MonkeyTrailScript.instance.SetEnable(true);

                    if (StaticVars.tutorial)
                    {
                        tapNow.SetActive(true);
                        Time.timeScale = 0;
                    }
                    else
                    {
                        // Replacing the clip also clears the death and collision clip markers that
                        // GameOver and OnCollisionEnter test.
                        au.clip = sounds[Random.Range(0, sounds.Length)];
                        au.Play();
                    }
                    if (revived)
                        revived = false;
                }
            }
        }
    }

    public void Revive()
    {
        transform.GetChild(0).localPosition = meshPosition;
        splash.gameObject.SetActive(false);
        splash.parent = transform;
        // Resets the rope animation to its start and freezes it; with speed 0, RopeScript.Update
        // re-enables the rope's colliders so it can be caught again.
        lastRope.animator.Play("ani", 0, 0);
        lastRope.animator.speed = 0;
        transform.position = lastRope.spawnPoint.position;
        transform.rotation = lastRope.spawnPoint.rotation;
        rig.velocity = Vector3.zero;
        rig.angularVelocity = Vector3.zero;
        rig.useGravity = true;
        rig.isKinematic = false;
        waterEffect.SetActive(false);
        // Undoes the trigger collider and floating physics set by the ground collision.
        transform.GetChild(0).GetComponent<BoxCollider>().isTrigger = false;
        GetComponent<FloatingPhysicsCSharp>().enabled = false;
        gotoCenter = false;
        slideRotation = 0;
        timeColliding = 0;
        lerpTimer = 0;
        StaticVars.dead = false;
        StaticVars.goDown = false;
        StaticVars.onWater = false;
        // Jumping with slideRotation 0 means the next catch is a landing that does not score and
        // spins again.
        StaticVars.jumping = true;
        revived = true;
        onBottom = false;
        TimeScaleReset();
        ani.Play("grabbing");
    }
    public void GameOver()
    {
        // The death clip acts as a marker: while it is still assigned, further calls do nothing.
        if (au.clip == deadBurla) return;
        StaticVars.dead = true;
        StaticVars.jumpsinaRow = 0;
        au.clip = deadBurla;
        au.PlayDelayed(0.25f);
        ScoreScript.GameOver();
        ani.SetBool("jumping", false);
        ani.SetBool("grabbing", false);
    }
    /// <summary>
    /// Samples the ballistic path p + v t + g t^2 / 2 every 0.1 s and linecasts each step from the
    /// previous sample; the first hit decides: a rope means it will be caught (false), anything
    /// else true. At i = 0 the segment has zero length.
    /// </summary>
    bool WillFall()
    {
        int i = 0;
        Vector3 prevPosition = transform.position;
        while (true)
        {
            float t = 0.1f * i;

            Vector3 newPosition = transform.position + rig.velocity * t +
                                   Physics.gravity * t * t * 0.5f;

            RaycastHit hit;

            if (Physics.Linecast(prevPosition, newPosition, out hit))
            {
                if (hit.collider.tag == "rope") return false;
                else return true; 
            }
            prevPosition = newPosition;
            i++;
        }
    }
    /// <summary>
    /// Detaches and restores physics so the body falls freely, records the cause, then ends the
    /// run.
    /// </summary>
    public void OutOfMap()
    {
        transform.parent = null;
        rig.isKinematic = false;
        StaticVars.killer = "outofmap";
        GameOver();
    }
    /// <summary>
    /// Puts the splash at the water height below the player and detaches it so it stays put;
    /// skipped during the shark's dive.
    /// </summary>
    void Splash()
    {
        if (StaticVars.goDown) return;
        Vector3 pos = transform.position;
        pos.y = -5.618f;
        splash.position = pos;
        splash.up = Vector3.forward;
        splash.gameObject.SetActive(true);
        splash.parent = null;
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "rope")
        {
            // Dead bodies ignore ropes.
            if (StaticVars.dead) return;
            MonkeyTrailScript.instance.SetEnable(false);

            TimeScaleReset();
            gameManager.MoveAllTransform();

            lastRope = coll.gameObject.GetComponent<RopeScript>();
            // StartRope disables the rope's colliders and plays its animation.
            lastRope.StartRope();
            ropeJoin = coll.transform;
            rig.isKinematic = true;
            rig.angularVelocity = Vector3.zero;
            rig.velocity = Vector3.zero;

            // Scores only after a real jump and once slideRotation is negative, so the first catch
            // after start or Revive scores nothing.
            if (StaticVars.jumping && slideRotation < 0 && !StaticVars.tutorial)
                ScoreScript.score += 1;

            StaticVars.jumping = false;

            if (!StaticVars.tutorial)
            {
                StaticVars.jumpsinaRow++;
                if (StaticVars.jumpsinaRow > StaticVars.jumpsinaRowBest)
                {
                    StaticVars.jumpsinaRowBest = StaticVars.jumpsinaRow;
                }
            }
            
            // The first rope after start or Revive restarts the grab animation; later catches
            // switch via animator bools.
            if (slideRotation >= 0)
            {
                ani.Play("grabbing", 0, 0);
            }
            else
            {
                ani.SetBool("jumping", false);
                ani.SetBool("grabbing", true);
            }
            // A collision clip still assigned means a predicted fatal hit happened during this
            // jump, yet a rope was reached.
            if (au.clip == collisionSound)
                AchievementsManager.instance.ReportHiddenAchievement(AchievementsNames.inmortal);
        }
        else if (coll.gameObject.tag == "ground")
        {
            Splash();
            rig.velocity = Vector3.zero;
            rig.angularVelocity = Vector3.zero;
            rig.useGravity = false;
            transform.GetChild(0).GetComponent<BoxCollider>().isTrigger = true;
            GetComponent<FloatingPhysicsCSharp>().enabled = true;
            // SharkScript reads onWater to turn towards the player and then clears it.
            StaticVars.onWater = true;
            StaticVars.dead = true;
            gotoCenter = true;
            waterEffect.SetActive(true);
            TimeScaleReset();
            ani.Play("Dead");
            if (!IsInvoking("GameOver"))
                Invoke("GameOver", 2);
            MonkeyTrailScript.instance.SetEnable(false);
        }
        else if (!StaticVars.dead && au.clip != collisionSound && WillFall())
        {
            // Reached once per jump for other colliders, since the clip check fails after it is
            // set, and only when WillFall predicts no rope ahead.
            StartCoroutine(GeneralSharing.TakeScreenShoot());
            au.clip = collisionSound;
            au.Play();
            // With a 10% chance, slow motion at 0.4 for one scaled second (about 2.5 real seconds)
            // with lowered music pitch.
            if (Random.value > 0.9f)
            {
                Time.timeScale = 0.4f;
                if (!IsInvoking("TimeScaleReset"))
                    Invoke("TimeScaleReset", 1);
                MusicScript.SetPitch(0.3f);
            }
            // The cause of death is the name of the hit object's parent.
            StaticVars.killer = coll.transform.parent.gameObject.name;
            MonkeyTrailScript.instance.SetEnable(false);
        }
    }
    /// <summary>
    /// Does nothing while paused; when time scale is already 1 the music pitch is left unchanged
    /// too.
    /// </summary>
    void TimeScaleReset()
    {
        if (StaticVars.paused) return;
        if (Time.timeScale != 1) Time.timeScale = 1;
        else return;
        MusicScript.SetPitch(1);
    }
    void OnCollisionStay(Collision coll)
    {
        if (coll.gameObject.tag != "rope" && coll.gameObject.tag != "ground")
            timeColliding += Time.deltaTime;
    }
    void OnTriggerEnter(Collider coll)
    {
        // Hides the coin, shows particles there for 0.3 s and, with a 30% chance when no clip is
        // playing, plays the skin's coin voice.
        if (coll.tag == "coin")
        {
            coll.gameObject.SetActive(false);
            coinSound.Play();
            coinParticleSystem.transform.position = coll.transform.position;
            coinParticleSystem.SetActive(true);
            Invoke("DisableCoinParticleSystem", 0.3f);
            if (coinCollectSound != null & Random.value > 0.7f && !au.isPlaying)
            {
                au.clip = coinCollectSound;
                au.PlayDelayed(0.25f);
            }
            ScoreScript.coin++;
        }
        if (coll.tag=="obs")
        {
            // Remembers the obstacle for the tutorial auto-jump and clears its pass flag.
            nextObstacle = coll.GetComponent<ObstacleScript>();
            nextObstacle.canPass = false;
        }
    }
    private void DisableCoinParticleSystem()
    {
        coinParticleSystem.SetActive(false);
    }
}
