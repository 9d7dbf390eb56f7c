/*
 * Base for collectible items. Init makes the item a direct child of its nearest enclosing game
 * block and registers it there before the subclass's OnInit runs. When a collider tagged Player
 * that carries a DodoGameplayBehaviour enters the trigger, that player is stored, a sparkle effect
 * is emitted and the subclass's PickItem runs. PickItem implementations end in DestroyBonus, which
 * unregisters the item from its block and returns it to the object pool.
 */
using UnityEngine;

public abstract class DodoPickableItem : DodoGameElement
{
	public enum BonusType
	{
		Boost,
		SlowMo,
		Jump,
		Egg,
		Life
	}
	
	/// <summary>
	/// Defaults to Boost, the zero value, unless a subclass's Start sets it.
	/// </summary>
	protected BonusType _Type;
	
	/// <summary>
	/// Stored on trigger entry before PickItem runs, so PickItem can use it.
	/// </summary>
	protected DodoGameplayBehaviour _Player;
	
	public void Init()
	{
		// parenting the element to its right gameblock
		DodoGameBlock block = GetGameBlockParent(gameObject);
		if (block != null)
		{
			// After this the block is the direct parent, so later lookups find it in one step.
			transform.parent = block.transform;
		
			// Register in gameobject
			block.RegisterItem(gameObject);
		}
		
		OnInit();
	}
	
	protected virtual void OnInit() {}
	
	private void OnTriggerEnter(Collider p_Collider)
	{
		// Both the tag and the component are required; anything else passes through untouched.
		if(p_Collider.CompareTag("Player") && p_Collider.gameObject.GetComponent<DodoGameplayBehaviour>())
		{
			_Player = p_Collider.gameObject.GetComponent<DodoGameplayBehaviour>();
			EmmitParticle();
			PickItem();
		}
	}
	
	protected virtual void EmmitParticle()
	{
		GameObject particle = (Instantiate(DodoGameManager.instance._FxParams.Item_Sparkle) as GameObject);
		particle.transform.position = transform.position;
		particle.transform.parent = transform.parent;
		DodoGameManager.instance.RegisterFX(particle.GetComponent<ParticleSystem>());
	}
	
	protected virtual void PickItem() {}
	
	protected void DestroyBonus()
	{
		//// unRegister
		DodoGameBlock block = GetGameBlockParent(gameObject);
		if (block != null)
		{
			block.UnRegisterItem(gameObject);
		}
		
		TELVOVIO.Engine.ObjectPool.Instance.PoolObject(gameObject);
	}	
	
	/// <summary>
	/// Starts at the parent, never at obj itself, and recurses upward; returns null when no
	/// ancestor has a DodoGameBlock.
	/// </summary>
	protected DodoGameBlock GetGameBlockParent(GameObject obj)
	{
		if (obj.transform.parent == null)
		{
			return null;
		}
		
		if (obj.transform.parent.gameObject.GetComponent<DodoGameBlock>() != null)
		{
			return obj.transform.parent.gameObject.GetComponent<DodoGameBlock>();
		}
		else
		{
			return GetGameBlockParent(obj.transform.parent.gameObject);
		}
	}			


	public DodoGameBlock GetGameBlockParent()
	{
		return GetGameBlockParent(gameObject);
	}




}
