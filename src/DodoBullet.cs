/*
 * Moves a pooled projectile in a straight line while the game is in play or game over. It goes
 * back to the object pool when its lifetime runs out or when it touches a blocking, killing or
 * enemy collider. SetBulletParameters must be called each time an instance is taken from the pool,
 * since it resets the timer and the destroyed flag.
 */
using UnityEngine;

using TELVOVIO.Engine;

public class DodoBullet : DodoGameElement
{
    private Vector3 _vDirection;
    private float _fTimer = 0f;

	/// <summary>
	/// Set before pooling, so a later trigger callback on the same contact returns early. Both
	/// enter and stay call CheckCollision.
	/// </summary>
	private bool _bDestroyed = false;

    private float _fSpeed = 1f;
    private float _LifeTime = 1f;

    public void SetBulletParameters(Vector3 p_Direction, float p_Speed, float p_LifeTime)
    {
        _fTimer = 0f;
        _vDirection = p_Direction;
        _fSpeed = p_Speed;
        _LifeTime = p_LifeTime;

		_bDestroyed = false;
    }

    private void Update()
    {
        if(DodoGameManager.instance.State == DodoGameManager.GameState.InGame || DodoGameManager.instance.State == DodoGameManager.GameState.GameOver)
        {
            // Example: a lifetime of 1 at 60 fps moves the bullet for about 60 frames before it is
            // pooled.
            if (_fTimer < _LifeTime)
            {
                _fTimer += Time.deltaTime;
                transform.position += _vDirection * Time.deltaTime * _fSpeed;
            }
            else
            {
                Singleton<ObjectPool>.Instance.PoolObject(this.gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider p_Collider)
    {
        CheckCollision( p_Collider );
    }

    private void OnTriggerStay( Collider p_Collider )
    {
        CheckCollision( p_Collider );
    }
	
	private void CheckCollision( Collider p_Collider )
	{
		if (_bDestroyed)
		{
			return;
		}

        if (p_Collider.CompareTag("DODO_COL_BLOCK") ||
			p_Collider.CompareTag("DODO_COL_KILL") )
        {	// Any other collider mean death
			_bDestroyed = true;
            Singleton<ObjectPool>.Instance.PoolObject(this.gameObject);
        }
        else if( p_Collider.CompareTag( "DODO_ENEMY" ) && DodoGameManager.instance.IsInPlayableHitboxZone( transform.position ) )
        {
			_fSpeed = 0f;
			_bDestroyed = true;
			
            p_Collider.gameObject.GetComponent<DodoEnemyBehaviour>().HitByPlayer();

            Singleton<ObjectPool>.Instance.PoolObject(this.gameObject);
        }
    }
}
