/*
 * Waits out a non-looping particle system's duration, then, once no particles remain, unregisters
 * it from the game manager and returns its object to the pool. If pooling fails the object is
 * destroyed, otherwise only this component is removed. Looping systems are never cleaned up here.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class JD_SelfDestroyParticle : MonoBehaviour
{
	
	private float _particleDuration;
	private float _timer = 0f;
	
	// Use this for initialization
	void Awake ()
	{
		if(particleSystem.loop == false)
			_particleDuration = particleSystem.duration;
		else
			_particleDuration = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(particleSystem.loop == true)
			return;
		
		if (_timer < _particleDuration)
		{
			_timer += Time.deltaTime;
		
			return;
		}
		
		//wait particle die
		if (particleSystem.particleCount == 0)
		{
			if (DodoGameManager.instance != null)
			{
				DodoGameManager.instance.UnRegisterFX(particleSystem);
			}
			
			if (ObjectPool.Instance.PoolObject(gameObject) == false)
			{
				Destroy(gameObject);
			}
			else
			{
				// Removing this component stops the check from running again on the pooled object.
				Destroy(this);
			}
		}
		
	}
}
