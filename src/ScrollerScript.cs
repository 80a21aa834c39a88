/*
 * Drives a skin-selection carousel whose children are skin models named after Skin enum values,
 * plus one child named "random". Each frame Update moves the carousel with the ScrollRect's
 * velocity and wraps children across ±xLimit. The child nearest the centre becomes the selection,
 * and CheckMonkey rewires the single button to play, buy or random-pick. Purchases go through
 * SmartIAP, and its event callbacks funnel into AddSkin. The static canPressBtn flag blocks input
 * from the purchase request until a callback clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ScrollerScript : MonoBehaviour {

	private Skin skin;
	private Transform rotatingMonkey;
	public static bool canPressBtn=true;

	[SerializeField]
	private Text monkeyName;
	[SerializeField]
	private Button btn;
	[SerializeField]
	private Sprite[] btnSprites;
	[SerializeField]
	private Color lockedMeshColor;
	[SerializeField]
	private AudioClip buyClip;
	private AudioSource au;

	/// <summary>
	/// Tints the models of unowned skins so locked ones are visibly different; each non-"random"
	/// child name must parse as a Skin or Enum.Parse throws.
	/// </summary>
	void Awake(){
		coinCount.text=ScoreScript.coin.ToString();
		if(SystemInfo.processorCount>1){
			QualitySettings.SetQualityLevel(1);
		}
		au=GetComponent<AudioSource>();
		for(int i=0;i<transform.childCount;i++){
			Transform t=transform.GetChild(i);
			if(t.gameObject.name!="random"){
				if(!StaticVars.playerSkins[(Skin)System.Enum.Parse(typeof(Skin),t.gameObject.name)]){
					ChangeColor(i,lockedMeshColor);
				}
			}
		}
	}

	/// <summary>
	/// Subscribes while enabled and unsubscribes in OnDisable, so store callbacks never reach a
	/// disabled shop.
	/// </summary>
	void OnEnable(){
		SmartIAPAgent.OnPurchaseCompleted += OnPurchaseSuccess;
		SmartIAPAgent.OnPurchaseFailed += OnPurchaseFailed;
		SmartIAPAgent.OnPurchaseCancelled += OnPurchaseCancelled;
		SmartIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
		SmartIAPAgent.OnPurchaseCancelledByStore += OnPurchaseCancelledByStore;
	}

	void OnDisable(){
		SmartIAPAgent.OnPurchaseCompleted -= OnPurchaseSuccess;
		SmartIAPAgent.OnPurchaseFailed -= OnPurchaseFailed;
		SmartIAPAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
		SmartIAPAgent.OnPurchaseCancelledByStore -= OnPurchaseCancelledByStore;
		SmartIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
	}

	/// <summary>
	/// Recolours every mesh under the first child of carousel child c, which holds that skin's
	/// model parts.
	/// </summary>
	private void ChangeColor(int c, Color co){
		Transform skins=transform.GetChild(c).GetChild(0);
		for(int i=0;i<skins.childCount;i++){
			skins.GetChild(i).GetComponent<MeshRenderer>().material.color=co;
		}
	}

	[SerializeField]
	private ScrollRect scrollRect;
	[SerializeField]
	private Transform selectedPosition;
	[SerializeField]
	private float xLimit=6;
	[SerializeField]
	private Text priceText;
	[SerializeField]
	private Button buyForCoins;
	[SerializeField]
	private Text coinCount;
	[SerializeField]
	private ShopButtons buttons;

	/// <summary>
	/// Index of the centred child, and a copy taken when a purchase starts, because the player may
	/// scroll before the store answers.
	/// </summary>
	private int selectedChild=0;
	private int buySelectedChild=0;

	private bool rotateMonkey=true;

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(canPressBtn)
				GoToGame();
		}
		if(!btnPressed){
			// Scales the scroll velocity by 0.007 to turn it into world-space movement of the
			// whole carousel.
			transform.position+=(Vector3)scrollRect.velocity*0.007f*Time.deltaTime;
			for(int i=0;i<transform.childCount;i++){
				Transform t=transform.GetChild(i);
				// Wrapping keeps the loop endless: with xLimit 6, a child at x 6.5 moves by -12 to
				// x -5.5.
				if(t.position.x>xLimit){
					t.Translate(-Vector3.right*xLimit*2);
				}else if(t.position.x<-xLimit){
					t.Translate(Vector3.right*xLimit*2);
				}
				if(Mathf.Abs(t.position.x)<0.4f){
					// The scale check makes selection fire once per arrival, because the model is
					// scaled to 1.7 on the first frame it is centred.
					if(t.GetChild(0).localScale==Vector3.one){
						rotatingMonkey=t.GetChild(0);
						rotatingMonkey.localScale=Vector3.one*1.7f;
						if(t.gameObject.name!="random"){
							monkeyName.text=StaticVars.MonkeyName(t.gameObject.name);
						}else{
							monkeyName.text="random";
						}

						CheckMonkey(t.gameObject.name);
						selectedChild=i;
					}
				}else{
					// Children leaving the centre are reset to their resting scale, position and
					// facing so they can be selected again.
					if(t.GetChild(0).localScale!=Vector3.one){
						t.GetChild(0).localScale=Vector3.one;
						t.GetChild(0).localPosition=Vector3.zero;
						t.GetChild(0).rotation=Quaternion.Euler(0,180,0);
					}
				}
			}
		}else{
			// After a choice, the model eases to face the camera at scale 2, and the return stops
			// further scrolling and auto-rotation.
			rotatingMonkey.rotation=Quaternion.Lerp(rotatingMonkey.rotation,Quaternion.Euler(0,180,0),Time.deltaTime*10);
			rotatingMonkey.localScale=Vector3.Lerp(rotatingMonkey.localScale,Vector3.one*2,Time.deltaTime*10);
			return;
		}

		if(rotatingMonkey!=null){
			if(rotateMonkey)
				rotatingMonkey.Rotate(Vector3.up,Time.deltaTime*100);
			rotatingMonkey.position=selectedPosition.position;
		}
	}

	[SerializeField]
	private Transform[] btnPositions;

	/// <summary>
	/// Resets the button to its default spot and hides the coin-purchase button before choosing the
	/// button's sprite and listener. Listeners are cleared first so only one action stays attached.
	/// </summary>
	private void CheckMonkey(string nam){
		if(btn.transform.position!=btnPositions[0].position)
			btn.transform.position=btnPositions[0].position;
		if(buyForCoins.gameObject.activeSelf)
			buyForCoins.gameObject.SetActive(false);
		
		if(nam=="random"){
			btn.GetComponent<Image>().sprite=btnSprites[0];
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(RandomUse);
			priceText.gameObject.SetActive(false);
		}else{
			Skin s=(Skin)System.Enum.Parse(typeof(Skin),nam);
			skin=s;
			btn.onClick.RemoveAllListeners();
			// Only owned skins spin.
			rotateMonkey=StaticVars.playerSkins[s];
			if(StaticVars.playerSkins[s]){
				btn.GetComponent<Image>().sprite=btnSprites[0];
				btn.onClick.AddListener(PlayListener);
				priceText.gameObject.SetActive(false);
			}else{
				btn.GetComponent<Image>().sprite=btnSprites[1];
				priceText.gameObject.SetActive(true);
				priceText.text=StaticVars.skinPrices[s];
				btn.onClick.AddListener(BuyListener);
			}

		}
	}

	private bool btnPressed=false;

	private	void RandomUse(){
		if(!canPressBtn)
			return;
		if(btnPressed){
			return;
		}
		// While the ripple effect is still running, the press is queued on the button instead of
		// being handled now.
		if(!UIRippleEffect.Instance.ended){
			UIRippleEffect.Instance.AddTransition(btn);
			return;
		}
		btnPressed=true;
		Skin s;
		List<Skin> ownedSkins=new List<Skin>();
		// Builds the list of owned skins and picks one uniformly at random.
		foreach(KeyValuePair<Skin,ObscuredBool> k in StaticVars.playerSkins){
			if(k.Value){
				ownedSkins.Add(k.Key);
			}
		}
		s=ownedSkins[Random.Range(0,ownedSkins.Count)];
		StaticVars.skin=s;
		au.clip=StaticVars.selectClips[(int)s];
		au.Play();
		StaticVars.tryTimer=Time.realtimeSinceStartup;
		Invoke("GoToGame",1.3f);
	}

	private	void BuyListener(){
		if(!canPressBtn)
			return;
		if(!UIRippleEffect.Instance.ended){
			UIRippleEffect.Instance.AddTransition(btn);
			return;
		}
		// Blocks all shop buttons until one of the purchase callbacks sets the flag back to true.
		canPressBtn=false;
		buySelectedChild=selectedChild;
		// The product id is a fixed 24-character prefix followed by the skin's enum name, and
		// AddSkin strips that prefix again.
		SmartIAP.Instance().Purchase("com.zalvirex.monkeyrope."+skin.ToString());
	}

	void OnPurchaseSuccess(SmartIAPReceipt receipt){
		AddSkin(receipt.sku,false);
		PlayerPrefs.SetInt("hePay",1);
	}

	/// <summary>
	/// Handles both new and already-owned purchases. The skin is unlocked and saved, and its model
	/// is untinted at the child that was centred when the purchase started. The button is refreshed
	/// only if that child is still centred.
	/// </summary>
	private void AddSkin(string sku, bool alreadyHave){
		string s=sku.Substring(24);
		// An ad-removal product is not a skin, so it only unblocks input.
		if(s=="removeads"){
			canPressBtn=true;
			return;
		}
		Skin boughtSkin;
		try {
			boughtSkin=(Skin)System.Enum.Parse(typeof(Skin),s);
		}catch(System.Exception){
			return;
		}
		au.clip=buyClip;
		au.Play();
		StaticVars.playerSkins[boughtSkin]=true;

		ObscuredPrefs.SetString("playerSkins",SerialDictionary.Serialize(StaticVars.playerSkins));
		ObscuredPrefs.Save();
		if(selectedChild==buySelectedChild)
			CheckMonkey(boughtSkin.ToString());
		ChangeColor(buySelectedChild,Color.white);
		int c=buttons.CheckSkinCount();
		// Analytics and the server sync run only for new purchases, not for items the store
		// reports as already owned.
		if(!alreadyHave){
			AnalyticsManager.Log("skin_bought",new Dictionary<string, string>{
				{"skin",boughtSkin.ToString()},
				{"coins",ScoreScript.coin.ToString()},
				{"skin_count",c.ToString()}
			});
			ServerConnectivity.instance.SendSkins();
		}
		canPressBtn=true;
	}

	void OnItemAlreadyOwned(string sku){
		AddSkin(sku,true);
	}

	void OnPurchaseFailed(string sku, string err){
		canPressBtn=true;
	}
	void OnPurchaseCancelled(string sku){
		canPressBtn=true;
	}
	void OnPurchaseCancelledByStore(string sku){
		canPressBtn=true;
	}

	void PlayListener(){
		if(!canPressBtn)
			return;
		if(btnPressed){
			return;
		}
		if(!UIRippleEffect.Instance.ended){
			UIRippleEffect.Instance.AddTransition(btn);
			return;
		}
		// Resets the try counter and timer before saving the chosen skin; the scene loads 1.3
		// seconds later so the selection sound and animation can play.
		StaticVars.tryCount=-1;
		StaticVars.tryTimer=Time.realtimeSinceStartup;
		btnPressed=true;
		AnalyticsManager.Log("skin_select",new Dictionary<string, string>{
			{"skin",skin.ToString()}
		});
		StaticVars.skin=skin;
		au.clip=StaticVars.selectClips[(int)skin];
		au.Play();
		ObscuredPrefs.SetString("skin",StaticVars.skin.ToString());
		ObscuredPrefs.Save();
		Invoke("GoToGame",1.3f);
	}

	void GoToGame(){
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}


}
