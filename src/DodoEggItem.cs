/*
 * Egg pickup that shows either a normal or a gold render and, when its gold status changes,
 * cross-fades between the two by scaling one in and the other out along a curve. Start gives both
 * renders the same random spin, applies the egg booster, creates a particle effect for the swap
 * and fills a world position shared by the whole class. Init reaches OnInit, which resets scales,
 * turns the collider back on, shows the right render at once and adds the egg to the block
 * manager's active list. ChangeState(false) starts a timed transition that Update plays out.
 * Picking either counts the egg at once or, for booster eggs, draws it toward the player over half
 * a second first.
 */
using UnityEngine;
using System.Collections;
using TELVOVIO.Engine;

public class DodoEggItem : DodoPickableItem
{
	/// <summary>
	/// Shared by every egg; zero means not yet computed, so the first egg to run Start fills it and
	/// later eggs reuse it.
	/// </summary>
	private static Vector3 scoreSpritePosition;
	
	public bool _CanBeSucked = false;
	
	public GameObject _NormalRender;
	public GameObject _GoldRender;
	public AnimationCurve _GoldDisparitionCurve;
	public bool _GoldEgg = false;
	public  bool _BoosterEgg = false;
	
	/// <summary>
	/// True for an egg placed as gold, and for every egg while the game manager's
	/// IndyBonusActivated flag is set.
	/// </summary>
	public bool IsGoldEgg
	{
		get { return (_GoldEgg || DodoGameManager.instance.IndyBonusActivated); }
	}
	
	private enum TransitionState
	{
		None,
		Normal,	// when transiting to normal state
		Gold	// when transiting to gold state
	}
	/// <summary>
	/// While None, Update returns at once; ChangeState(false) sets Normal or Gold and resets the
	/// timer.
	/// </summary>
	private TransitionState _transitionState = TransitionState.None;
	private float _transitionTimer = 0f;
	private ParticleSystem _ChangeFX;
	
	
	void Start()
	{
		_Type = BonusType.Egg;
		
		// Both renders get the same random z angle so swapping between them causes no visible jump
		// in rotation.
		Vector3 newTrucLocalAngle = _NormalRender.transform.localRotation.eulerAngles;
		newTrucLocalAngle.z = Random.Range(0f,360f);
		_NormalRender.transform.localRotation = Quaternion.Euler(newTrucLocalAngle);
		_GoldRender.transform.localRotation = Quaternion.Euler(newTrucLocalAngle);
		
		ActivateEgg();
		
		// One effect per egg, parented so it follows the egg; ChangeState restarts it on each
		// transition.
		_ChangeFX = (Instantiate(DodoGameManager.instance._FxParams.EggGoldChange) as GameObject).GetComponent<ParticleSystem>();
		_ChangeFX.transform.parent = transform;
		_ChangeFX.transform.position = transform.position;
		DodoGameManager.instance.RegisterFX(_ChangeFX);
		
		
		
		
		// performance sprite is needed to be cached
		if (scoreSpritePosition.Equals(Vector3.zero))
		{
			// Screen origin is bottom-left, so this point is 10% in from the left and 10% down
			// from the top, at depth 10.5 in front of the camera, then converted to world space.
			scoreSpritePosition = new Vector3(Screen.width * 0.1f, Screen.height * 0.9f, 0f);
			scoreSpritePosition.z = 10.5f;
			scoreSpritePosition = Camera.main.ScreenToWorldPoint(scoreSpritePosition);
		}
		
		// The Egg can not be sucked when it spawns
		_CanBeSucked = false;
	}
	
	/// <summary>
	/// Only when a BoosterManager exists and has "Egg" selected: the sphere collider gets the
	/// booster pickup radius and the egg is flagged so PickItem sucks it in instead of collecting
	/// it at once.
	/// </summary>
	public void ActivateEgg()
	{
		if (BoosterManager.Instance != null  &&  BoosterManager.Instance.IsSelected("Egg"))
		{
			var collider = GetComponent<SphereCollider>();
			if(collider != null)
			{
				collider.radius = DodoGameManager.instance._BoosterParams.m_EggsPickupRadius;
			}
			_BoosterEgg = true;
		}
	}
	
	
	protected override void OnInit()
	{
		// Both renders are switched on at full scale first, undoing any scale left by a transition
		// or a pickup before the object was pooled; ChangeState(true) then hides the one that does
		// not match.
		_GoldRender.SetActive(true);
		_GoldRender.transform.localScale = Vector3.one;
		_NormalRender.SetActive(true);
		_NormalRender.transform.localScale = Vector3.one;
		
		transform.localScale = Vector3.one;
		
		// PreparePickItem disables the collider on pickup, so a reused egg must turn it back on.
		collider.enabled = true;
		
		ChangeState(true);
		
		DodoGameBlockManager.instance._ActiveEggs.Add(this);
	}
	
	/// <summary>
	/// With p_bInit true the matching render is shown and the other hidden immediately; with false
	/// only the incoming render is activated and Update scales it in while shrinking the other, and
	/// the change effect plays only when the egg's world z is below 20.
	/// </summary>
	public void ChangeState(bool p_bInit)
	{
		if (IsGoldEgg)
		{
			_GoldRender.SetActive(true);
			if (p_bInit)
			{
				_NormalRender.SetActive(false);
			}
			else
			{
				_transitionState = TransitionState.Gold;
				_transitionTimer = 0f;
				
				Vector3 effecPosition = transform.position;
				if (effecPosition.z < 20)
				{
					_ChangeFX.time = 0f;
					_ChangeFX.Play();
				}
				
			}
		}
		else
		{
			_NormalRender.SetActive(true);
			if (p_bInit)
			{
				_GoldRender.SetActive(false);
			}
			else
			{
				_transitionState = TransitionState.Normal;
				_transitionTimer = 0f;
				
				if (transform.position.z < 20)
				{
					_ChangeFX.time = 0f;
					_ChangeFX.Play();
				}
				
			}
		}
	}
	
	void Update()
	{
		if (_transitionState == TransitionState.None)
			return;
		
		float transition_time = DodoGameManager.instance._GameParams._ItemParam._EggTransitionTime;
		_transitionTimer += Time.deltaTime;
		
		GameObject goIN, goOUT;
		if (_transitionState == TransitionState.Normal)
		{
			goIN = _NormalRender;
			goOUT = _GoldRender;
		}
		else
		{
			goIN = _GoldRender;
			goOUT = _NormalRender;
		}
		
		// Example: with a transition time of 0.5 s, a timer of 0.25 evaluates the curve at 0.5;
		// the incoming render takes that value as scale and the outgoing one takes one minus it.
		// Past the end both snap to 1 and 0, and the outgoing render is disabled.
		if (_transitionTimer > transition_time)
		{
			goIN.transform.localScale = Vector3.one;
			goOUT.transform.localScale = Vector3.zero;
			goOUT.SetActive(false);
			_transitionState = TransitionState.None;
		}
		else
		{
			float scale = DodoGameManager.instance._GameParams._ItemParam._EggTransitionCurve.Evaluate(_transitionTimer / transition_time);
			
			goIN.transform.localScale = new Vector3(scale,scale,scale);
			goOUT.transform.localScale = new Vector3(1f-scale, 1f-scale, 1f-scale);			
		}
	}
	
	/// <summary>
	/// Booster eggs reach PickEgg only after the SuckEgg animation; other eggs are counted at once.
	/// </summary>
	protected override void PickItem()
	{
		if(_BoosterEgg)
		{
			SuckItemBy(_Player);
		}
		else
		{
			PreparePickItem();
			PickEgg();
		}

	}

	protected void PreparePickItem()
	{
		// Disabling the collider first keeps a second trigger from picking the same egg again.
		collider.enabled = false;
		
		DodoGameBlockManager.instance._ActiveEggs.Remove(this);
		_Player.onPickEgg(IsGoldEgg);
		
		transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

	}
	
	private void PickEgg()
	{	
		var parent = GetGameBlockParent(gameObject);
		if(parent != null)
		{
			parent.UnRegisterItem(gameObject);
		}
		
		// Same test as IsGoldEgg.
		_Player.AddEggCount(_GoldEgg || DodoGameManager.instance.IndyBonusActivated);
		DestroyBonus();
	}
	
	public void SuckItemBy(DodoGameplayBehaviour player)
	{
		_Player = player;
		
		PreparePickItem();
		
		var parent = GetGameBlockParent(gameObject);
		if(parent != null)
		{
			parent.UnRegisterItem(gameObject);
		}
		
		// With no parent, the later DestroyBonus finds no block and skips its own unregister.
		transform.parent = null;
		
		//Emmit particles
		GameObject particle = (Instantiate(DodoGameManager.instance._FxParams.Item_Sparkle) as GameObject);
		particle.SetActive(false);
		particle.transform.parent = transform;
		particle.transform.position = transform.position;
		particle.SetActive(true);
		DodoGameManager.instance.RegisterFX(particle.GetComponent<ParticleSystem>());
		
		StartCoroutine(SuckEgg()); 
	}
	
	/// <summary>
	/// For 0.5 s, each frame moves the egg 4 × deltaTime of the remaining distance toward the
	/// player's current position (about 6.7% per frame at 60 fps), then counts it.
	/// </summary>
	private IEnumerator SuckEgg()
	{
		float time = 0f;
		
		transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		while(time < 0.5f)
		{
			transform.position = Vector3.Lerp(transform.position, _Player.transform.position, 4.0f * Time.deltaTime);
			
			time += Time.deltaTime;
			yield return null;
		}
		
		PickEgg();
	}
}
