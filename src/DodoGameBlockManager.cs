/*
 * Runs an endless track made of pooled blocks. It keeps a chain of linked DodoGameBlock instances
 * under this object and scrolls them each LateUpdate at a speed that eases toward a target.
 * Travelled distance feeds the score and a life-spawn countdown. Start places the first blocks and
 * prewarms the pool. PassToNextBlock advances the chain: it recycles the oldest block, raises the
 * target speed and may spawn an enemy wave. InstantiateSpeedBlock splices a speed block in after
 * the block that follows the current one.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class DodoGameBlockManager : DodoGameScript
{
    /// <summary>
    /// Set in Awake by the first manager only. Later managers don't replace it.
    /// </summary>
    static DodoGameBlockManager _instance; 
    /// <summary>
    /// Checked before adding. Below this count a block is added and the oldest removed, so the
    /// count holds; at this count only the removal happens.
    /// </summary>
    const int MAX_BLOCK_COUNT = 5;

    #region Senders
    public GameObject _InitialBlock;
    public List<GameObject> _SpeedBlockList;
    public List<GameObject> _AllBlocksPrefabList;

    public bool _OrderWave;
    public bool _IgnoreDifficulty;
    public bool _StopOnStart = false;

    /// <summary>
    /// Scales only the Speed property. The eased _fCurrentSpeed and SpeedRatio don't change.
    /// </summary>
    public float _fSpeedModificator = 1f;

    private int _iNextWaveIndex = 0;
    #endregion

    #region Wave management
    public int NextWaveIndex { get { return _iNextWaveIndex; } set { _iNextWaveIndex = value; } }
    #endregion

    #region Speed management

    public float _fBaseSpeed;           // Speed at the beginning
    public float _fInitialSpeed;        // Speed when the bonus is taken
    public float _fCurrentSpeed;
    public float _fTargetSpeed;         // Speed to increase gradialy to
    public float _fDeathSpeed;          // Speed needed for next block spawn
    
    public bool _IncreaseSpeed = false; // Active speed progression

    public float SpeedRatio
    {
        // Current speed relative to base, never below 1. Example: current 12 and base 10 give 1.2,
        // while current 8 gives 1.
        get { return Mathf.Max(_fCurrentSpeed / _fBaseSpeed, 1f); }
    }

    public float Speed
    {
        get { return _fCurrentSpeed * _fSpeedModificator; }
    }

    public float InitialSpeed
    {
        get { return _fInitialSpeed; }
        set { _fInitialSpeed = value; }
    }
    #endregion

    // Blocks managment
    private List<DodoGameBlock> _BlockList = new List<DodoGameBlock>();  // Block list, order it corresponded to the current order
    private DodoGameBlock _CurrentBlock = null;                          // Current instance of the block in which the player and the game is
    public List<DodoEggItem> _ActiveEggs = new List<DodoEggItem>();
    /// <summary>
    /// Fraction of a displayed distance unit carried between frames until a whole unit can be added
    /// to the score.
    /// </summary>
    private float _fDistanceTraveled = 0f;
    private float _fDeltaDistance = 0f;

    /// <summary>
    /// Displayed distance left before a life item may spawn. It counts down only while
    /// _canSpawnLife is false.
    /// </summary>
    protected ObscuredFloat _nextLifeSpawn;
    /// <summary>
    /// Set to true here when the countdown ends. Nothing in this class sets it back to false.
    /// </summary>
    public ObscuredBool _canSpawnLife = false;

    /// <summary>
    /// Names of the most recent spawned waves, capped at five, so SpawnWave can avoid repeats.
    /// </summary>
    public List<string> _LastWaves = new List<string>();

    public List<DodoGameBlock> BlockList { get { return _BlockList; } }
    public DodoGameBlock CurrentBlock { get { return _CurrentBlock; } }
    public float DeltaDistance { get { return _fDeltaDistance; } }
    public float CurrentBlockProgression { get { return _CurrentBlock.Progression; } }
    public float CurrentBlockLength { get { return _CurrentBlock.Length; } }
    
    // ------------------------------ Block creation ---------------------------------

	void Start()
    {	
		// Instance the first block
		IntantiateInitialBlock();
        // The first life spawn becomes possible after 15 units of displayed distance.
        _nextLifeSpawn = 15f;
	}

	void Awake()
    {
		if( null == _instance )
        {
			_instance = this;
		}
	}

	public void ResetDistanceTravelled()
    {
		_fDistanceTraveled = 0f;
	}

	// ------------------------------ Block update ---------------------------------

	void LateUpdate()
    {
        if (!DodoGameManager.instance.Started)
            return;

		if( DodoGameManager.instance == null )
        {
			return;
		}
		
		if( DodoGameManager.instance.isInGame ||
		    DodoGameManager.instance.isInPreGame || 
		    DodoGameManager.instance.isLoadingGame )
        {
			// Blocks scroll while the player can move or is on the ground; otherwise the track
			// holds still.
			if( DodoGameManager.instance._Player.PlayerCanMove() ||
                DodoGameManager.instance._Player.PlayerOnGround())
            {
				UpdateBlockMove();
			}
		}			
	}


    public static DodoGameBlockManager instance
    {
        get { return _instance; }
    }

    private void UpdateBlockMove()
    {	// Move all the blocks with appropriate speed
		
		if( _CurrentBlock == null )
        {
			return;
		}
		
		// Calculate displacement
		
		float speedTransitionPower = DodoGameManager.instance._GameParams._ItemParam._SpeedBonusTransitionPower;
		// With TopGun active the easing step adds nothing, so the speed stays put until a later
		// frame without TopGun.
		if( DodoGameManager.instance.TopGunBonusActivated )
        {
			speedTransitionPower = 0f;
		}
		
		// Eases _fCurrentSpeed toward _fTargetSpeed at transition power per second. _fInitialSpeed
		// marks the direction and becomes equal to the target once it is reached, which stops the
		// easing until the target changes again. Example: initial 10, target 14, power 2. The
		// speed rises 2 per second, may pass 14 by one frame's step, and is then snapped to 14.
		if( _fInitialSpeed != _fTargetSpeed )
        {
		    if( _fInitialSpeed < _fTargetSpeed )
            {
		        if( _fCurrentSpeed < _fTargetSpeed )
                {
		            _fCurrentSpeed += Time.deltaTime * speedTransitionPower;
		        }
                else
                {
		            _fCurrentSpeed = _fTargetSpeed;
					_fInitialSpeed = _fTargetSpeed;
		        }
		    }
            else if( _fInitialSpeed > _fTargetSpeed )
            {
		        if( _fCurrentSpeed > _fTargetSpeed )
                {
		            _fCurrentSpeed -= Time.deltaTime * speedTransitionPower;
		        }
                else
                {
		            _fCurrentSpeed = _fTargetSpeed;
					_fInitialSpeed = _fTargetSpeed;
		        }
		    }
		}
		
        // The level maximum caps Speed before the level speed modification is added, so the final
        // rate can exceed it. Example: Speed 20, max 15 and modification 0.1 give 16.5 per second.
        float speed = Mathf.Min(Speed, DodoGameManager.instance._GameParams._GameplayParam._LevelMaxSpeed);
		Vector3 blockMove = _CurrentBlock.GetBlockDirection() * Time.smoothDeltaTime * (speed + speed*DodoGameManager.instance.GetLevelSpeedModification());
		
		// Measure travelled distance < take into account the difficulty
		if( DodoGameManager.instance.isInGame )
        {
			// Scaled by the display factor, so the score and the life countdown work in displayed
			// units, not world units.
			_fDeltaDistance = blockMove.magnitude * DodoGameManager.instance._GameParams._GameplayParam._DistanceDisplayFactor;
		
            _fDistanceTraveled += _fDeltaDistance;
			// At most one unit is credited per frame, and the rest carries over. An exact 1 waits
			// for the next frame because the test is strictly greater.
			if( _fDistanceTraveled > 1f )
            {
				DodoGameManager.instance._Score.AddDistanceTraveled( 1 );
				_fDistanceTraveled -= 1;
			}

            if (!_canSpawnLife)
            {
                _nextLifeSpawn -= _fDeltaDistance;

                if (_nextLifeSpawn <= 0f)
                {
                    // A new countdown is drawn between min and max, and the float Random.Range can
                    // return either bound.
                    _nextLifeSpawn = Random.Range(DodoGameManager.instance._GameParams._ItemParam._fDistanceToNextItem_Min, 
                                                    DodoGameManager.instance._GameParams._ItemParam._fDistanceToNextItem_Max);

                    _canSpawnLife = true;
                }
            }
		}
		
		// Move
		MoveBlocks( blockMove );
		
		_CurrentBlock.UpdateProgression( blockMove );
	}

	/// <summary>
	/// Moves every direct child the opposite way, not just the listed blocks, so anything parented
	/// here scrolls with the track.
	/// </summary>
	private void MoveBlocks( Vector3 p_Speed )
    {
		foreach( Transform go in transform )
        {
			go.position -= p_Speed;
		}
	}

    private void IntantiateInitialBlock()
    {
        if (_InitialBlock == null)
        {
            return;
        }

        // The begin block is placed with its exit at this object's origin and becomes list entry
        // 0. The initial block then becomes the current block with its entry at that origin, so
        // the two meet there, though they are not linked through NextBlock.
        DodoGameBlock _NewBlock = InstantiateBlock(DodoGameManager.instance._GameParams._WaveParam._BeginBlock, null, false);

        InstantiateBlock(_InitialBlock, _NewBlock, true);

        // Each prefab is registered with the pool, and one object of that type is fetched and
        // returned at once.
        foreach (GameObject _Speed in _SpeedBlockList)
        {
            TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.AddNewType(_Speed);
            GameObject b = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(_Speed.name);
            TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.PoolObject(b);
        }

        foreach (GameObject _Block in _AllBlocksPrefabList)
        {
            TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.AddNewType(_Block);
            GameObject b = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(_Block.name);
            TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.PoolObject(b);
        }

        // Two random successors follow the initial block, giving four blocks at start.
        InstantiateNewBlock();
        InstantiateNewBlock();
    }

	private void InstantiateNewBlock()
    {
        GameObject _Block = GetNewBlock();
       InstantiateBlock(_Block, _BlockList[_BlockList.Count - 1], false);
    }

	private GameObject GetNewBlock()
    {
		// The successor is chosen from the last block in the list, not the current one.
		DodoGameBlock _PreviousBlock = _BlockList[_BlockList.Count - 1];
		
		// Weighted pick: a roll from 0 to 99 is compared with running sums of spawn percentages.
		// Example: weights 50, 30, 20 and roll 65 give sums 50 then 80, so index 1 is chosen. If
		// the weights never exceed the roll, index 0 is used.
		int _Dice = Random.Range(0, 100);
		
		float _currentPercent = 0f;
		int _indx = 0;
		for (int i = 0; i < _PreviousBlock._NextBlockList.Count; i++)
		{
			_currentPercent += _PreviousBlock._NextBlockList[i]._fSpawnPercentage;
			
			if( _Dice < _currentPercent )
            {
				_indx = i;
				break;
			}
		}
		
		return _PreviousBlock._NextBlockList[_indx]._GameBlock;
	}

	private GameObject GetSpeedNewBlock()
    {
		// Integer Random.Range excludes the upper bound, so the index is always within the list.
		return _SpeedBlockList[ Random.Range( 0, _SpeedBlockList.Count ) ];
	}
		
	public void InstantiateSpeedBlock()
    {	// Instantiate the speed block and repair the block chain
		// Store current blocks
		
		List<GameObject> toRePool = new List<GameObject>();
		
		// Keeps the current block and the one after it. Every later block is pooled and queued for
		// reinsertion after the speed block. Example: with the current block at index 1 of five,
		// indices 3 and 4 are removed.
		int firstIndexToKill = _BlockList.IndexOf( _CurrentBlock ) + 2;
		for( int i = firstIndexToKill; i < _BlockList.Count; i++ )
		{
			DodoGameBlock currentBlock = _BlockList[i];
			
			toRePool.Add( currentBlock.gameObject );
			currentBlock.ReleaseItems();
			TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.PoolObject( currentBlock.gameObject );
		}
		
	
		// Resize block list
		_BlockList.RemoveRange( firstIndexToKill, ( _BlockList.Count - firstIndexToKill ) );
		
		// Create new block
		GameObject _Block = GetSpeedNewBlock();
		
		InstantiateBlock( _Block, _BlockList[ _BlockList.Count - 1 ], false );
		// Marks the appended speed block so PassToNextBlock ends the boost when this block is
		// passed.
		_BlockList[ _BlockList.Count - 1 ]._bSpeedBlock = true;
		
		// Then, reinstantiate in order
		for( int i = 0; i < toRePool.Count; ++i )
		{
			// The pooled game objects are passed as prefabs. InstantiateBlock looks them up by
			// name, so the same block types return in their former order.
			InstantiateBlock( toRePool[i], _BlockList[ _BlockList.Count - 1 ], false );
		}	
	}

    private DodoGameBlock InstantiateBlock(GameObject _Block, DodoGameBlock _PreviousBlock, bool _FirstBlock)
    {
        // Pool lookup is by name. New instances copy the prefab name so later lookups match.
        GameObject _NewBlockGO = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(_Block.name);

        if (_NewBlockGO == null)
        {
            _NewBlockGO = Instantiate(_Block) as GameObject;
            _NewBlockGO.name = _Block.name;

            TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.AddNewType(_Block);
        }

        _NewBlockGO.transform.position = transform.position;
        _NewBlockGO.transform.parent = transform;

        DodoGameBlock _NewBlock = _NewBlockGO.GetComponent<DodoGameBlock>();
        // Clears state left over from an earlier use of a pooled block before it is relinked.
        _NewBlock.Reinit();
        _NewBlock.NextBlock = null;

        if (_PreviousBlock != null)
        {
            if (_FirstBlock)
            {
                _CurrentBlock = _NewBlock;
                _NewBlock.transform.position -= _NewBlock._EntryPosition;

                TELVOVIO.Engine.Singleton<TELVOVIO.Engine.InGameDebugLog>.Instance.RegisterValue("Current Block", new TELVOVIO.Engine.InGameDebugLog.StringDebugValue(_CurrentBlock.name));
            }
            else
            {
                _NewBlock.PreviousBlock = _PreviousBlock;
                _PreviousBlock.NextBlock = _NewBlock;

                // The new block starts at the previous block's position and is shifted so its
                // entry lands on the previous exit. Translate uses the new block's local axes.
                _NewBlock.transform.position = _PreviousBlock.transform.position;
                _NewBlock.transform.Translate(_PreviousBlock._ExitPosition - _NewBlock._EntryPosition);
            }
        }
        else
        {
            // With no previous block, the block is placed so its exit sits at this object's
            // origin.
            _NewBlock.transform.position -= _NewBlock._ExitPosition;
        }

        // Each new block is appended, so the list stays in chain order as long as blocks are only
        // added at the end.
        _BlockList.Add(_NewBlock);

        return _NewBlock;
    }

	/// <summary>
	/// Moves the extra distance back along the finished block's direction and reapplies it along
	/// the next block's, so the overshoot follows the turn.
	/// </summary>
	public void PassToNextBlock( float p_fExtraMove )
    {	// First check the number of blocks present in the game
		if( _BlockList.Count < MAX_BLOCK_COUNT )
        {
			InstantiateNewBlock();
		}
		
		// Now recycle the oldest block
		DodoGameBlock _OldBlock = _BlockList[ 0 ];
		
		// Recycles index 0, the oldest block, wherever the current block is.
		_BlockList.RemoveAt( 0 );

		_OldBlock.ReleaseItems();

        // Drops eggs whose objects are no longer active.
        instance._ActiveEggs.RemoveAll(item => item.gameObject.activeSelf == false);
        TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.PoolObject(_OldBlock.gameObject);
		
		// Finally pass to the next block
		Vector3 blockMove = _CurrentBlock.GetBlockDirection() * p_fExtraMove;
		
		MoveBlocks( -blockMove );
		
		// Checks the block just finished. Ending a speed block ends the boost; otherwise, with
		// difficulty on, the target rises. Example: base 10 and 13 percent add 0.1 per block.
		if( _CurrentBlock._bSpeedBlock )
        {
			DodoGameManager.instance.DeactivateBoostBonus();
		}
        else if( DodoGameManager.instance._TestingParams.m_constantSpeed == false && _IncreaseSpeed )
        {
			// If difficulty is activated, increase the base speed
			
			_fTargetSpeed += _fBaseSpeed * ( DodoGameManager.instance._GameParams._GameplayParam._DifficultyIncreaseSpeedPourcent / 100f ) / 13f;
			
			TELVOVIO.Engine.Singleton<TELVOVIO.Engine.InGameDebugLog>.Instance.RegisterValue( "Target Speed", _fTargetSpeed );
        }
		
		// With no linked next block, the current block stays and the overshoot removed above is
		// not reapplied.
		if( _CurrentBlock.NextBlock == null )
        {	// Prepare the next block for continual
			return;
		}
		
		// Then reset the current block
		_CurrentBlock = _CurrentBlock.NextBlock;

        TELVOVIO.Engine.Singleton<TELVOVIO.Engine.InGameDebugLog>.Instance.RegisterValue("Current Block", new TELVOVIO.Engine.InGameDebugLog.StringDebugValue(_CurrentBlock.name));
		
		// Move
		blockMove = _CurrentBlock.GetBlockDirection() * p_fExtraMove;
		MoveBlocks( blockMove );
		
		_CurrentBlock.UpdateProgression( blockMove );
		
		// A wave spawns only when the game manager requests one, and never in an arena block.
		if ( DodoGameManager.instance.NeedWaveSpawn && !(_CurrentBlock is DodoArenaGameBlock))
        {
			SpawnWave();
		}
    }
	
	public void SpawnWave()
    {
		GameObject waveToSpawn = null;
        
        // Makes about 50 draws for a wave not among the last five. After that the last draw is
        // used even if it is a repeat; a null draw spawns nothing.
        int l_MaxRemoveLoop = 50;

        while (true)
        {
            waveToSpawn = _CurrentBlock.GetRandomWave();
            if (waveToSpawn != null && _LastWaves.Contains(waveToSpawn.name) == false)
                break;

            if (--l_MaxRemoveLoop < 0)
                break;
        }
		
		if( waveToSpawn != null )
        {	// Instantiate the enemy wave
			
			// Create selected wave
			_CurrentBlock._ActiveWave = DodoGameManager.instance.InstantiateNewWave( waveToSpawn, gameObject );
			
			_CurrentBlock.InitWave();

			// Clearing the request stops later block passes from spawning until the game manager
			// sets it again.
			DodoGameManager.instance.NeedWaveSpawn = false;

			TELVOVIO.Engine.Singleton<TELVOVIO.Engine.InGameDebugLog>.Instance.RegisterValue( "Current Wave", new TELVOVIO.Engine.InGameDebugLog.StringDebugValue(waveToSpawn.name) );

            _LastWaves.Add(waveToSpawn.name);
            // Keeps only the five most recent wave names.
            if (_LastWaves.Count > 5)
                _LastWaves.RemoveAt(0);
        }
    }
	
	public void RemoveCurrentWave()
    {
		// Skips when there is no current block or no active wave.
		if( _CurrentBlock && _CurrentBlock._ActiveWave )
        {
			DodoEnemyWave wave = _CurrentBlock._ActiveWave.GetComponent<DodoEnemyWave>();
			wave.MakeAllEnemyEscape();
		}
	}
	
	public void PauseGame( bool p_pause )
    {
		if( _CurrentBlock._ActiveWave!=null )
			_CurrentBlock._ActiveWave.GetComponent<DodoEnemyWave>().PauseGame( p_pause ); 
    }

    public void setDoorsCloseState(bool closeState)
    {
        // Only closing is forwarded to the blocks. Passing false does nothing.
        if (closeState == true)
            foreach (DodoGameBlock l_gameblock in _BlockList)
            {
                l_gameblock.SetDoorState(closeState);
            }
    }
}
