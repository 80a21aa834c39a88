/*
 * Plays a reward animation. Every child except the last is a coin that first drifts to a random
 * spot, then flies to the counter in turn and adds its share to ScoreScript.coin on arrival.
 * StartCoins sets the total and enables the component, whose OnEnable resets the coins and
 * schedules the staggered launch. When no coin is active, Update pays any remainder, lets the
 * sound finish and shows the notifications prompt or the game-over screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinRewardSystem : MonoBehaviour {
    struct CoinSystem {
       public Transform t;
       public Vector3 v;
       public float acceleration;
       public bool go;
       public Vector3 startTarget;
       public int rotationDirection;
    }
    [SerializeField]
    Transform coinRect;
    CoinSystem[] coins;
    Vector3 target;
    int going;
    [SerializeField]
    AudioSource au;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt amount = 0;
    [SerializeField]
    GameObject gameOverScreen;
    [SerializeField]
    GameObject notificationsUI;

    void Awake() {
        // The last child is not a coin; OnEnable only switches it on.
        coins = new CoinSystem[transform.childCount - 1];
        for (int i = 0; i < transform.childCount - 1; i++) {
            coins[i].t = transform.GetChild(i);
        }
    }
	public void StartCoins(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt a) {
        // OnEnable runs during this assignment, before amount and counter are set, and it reads
        // neither of them.
        enabled = true;
        amount = a;
        counter = 0;
    }
    void OnEnable() {
        target = coinRect.position;
        going = 0;
        for (int i = 0; i < coins.Length; i++) {
            coins[i].v = transform.up * 6;
            coins[i].t.localPosition = Vector3.zero;
            coins[i].startTarget = Random.insideUnitCircle * 2.5f;
            coins[i].t.Rotate(Vector3.up * Random.Range(-10f, 10));
            coins[i].acceleration = 10;
            coins[i].go = false;
            coins[i].t.gameObject.SetActive(true);
            // The random sign gives each coin a spin direction of +1 or -1.
            coins[i].rotationDirection = (int)Mathf.Sign(Random.value - 0.5f);
        }
        transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
        // After 2 s, one coin is launched every 0.15 s; StartGoing cancels itself after the last
        // coin.
        InvokeRepeating("StartGoing", 2f, 0.15f);
    }
    int counter;
	void Update () {
        bool cont = true;
        for (int i = 0; i < coins.Length; i++) {
            if (coins[i].t.gameObject.activeSelf) {
                if (coins[i].go) {
                    if (coins[i].acceleration > 1) {
                        coins[i].acceleration -= 0.5f * Time.deltaTime;
                    }
                    // Each coin is pulled toward the target with a strength that eases from 10
                    // toward 1, against a constant 8.5 fall along transform.up.
                    coins[i].v += ((target - coins[i].t.position).normalized * coins[i].acceleration - transform.up*8.5f) * Time.deltaTime;
                    coins[i].t.position += coins[i].v * Time.deltaTime;
                    float u = (target.x - coins[i].t.position.x);
                    // A coin counts as arrived once it passes 0.1 units beyond the target on x,
                    // whatever its height.
                    if (u < -0.1f) {
                        coins[i].t.gameObject.SetActive(false);
                        // Integer division: an amount of 53 over 10 coins pays 5 each, 50 in all,
                        // and the 3 left over are paid at the end.
                        int aux = amount / coins.Length;
						counter += aux;
						ScoreScript.coin += aux;
                        // The pitch rises with each coin and is reset to 0.9 by DisableSound.
                        au.pitch += 0.02f;
                        au.Play();
                    }
                } else {
                    coins[i].t.localPosition = Vector3.Slerp(coins[i].t.localPosition, coins[i].startTarget, Time.deltaTime * 10);
                }
                coins[i].t.Rotate(Vector3.up * Time.deltaTime * 180 * coins[i].rotationDirection);
                cont = false;
            }
        }
        if (cont) {
            enabled = false;
            if (counter < amount) {
				ScoreScript.coin += amount - counter;
			}
            StartCoroutine(DisableSound());
            if (StaticVars.askForNotification) {
                notificationsUI.SetActive(true);
            } else {
                gameOverScreen.SetActive(true);
            }
            // The notifications prompt appears at most once, because the flag is cleared here.
            StaticVars.askForNotification = false;
        }
    }
    IEnumerator DisableSound() {
        while (au.isPlaying) {
            yield return null;
        }
        au.pitch = 0.9f;
        au.gameObject.SetActive(false);
    }
    void StartGoing() {
        coins[going].go = true;
        going++;
        if (going == coins.Length) {
            CancelInvoke("StartGoing");
        }
    }
}
