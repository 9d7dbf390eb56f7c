/*
 * Base class for track blocks, holding entry and exit points relative to the transform, the
 * distance covered, links to neighbouring blocks, and the spawners and items placed in the block.
 * Reinit prepares a block for a run: it resets progression, runs the InitBlock hook, clears items,
 * sets the log door, then spawns eggs, permanent bonuses, one bonus item and, if the player has
 * not jumped, one feather. Subclasses override UpdateBlock, UpdateProgression and
 * GetBlockDirection to define movement. ReleaseItems returns registered items to the object pool,
 * and GetRandomWave picks the block's enemy wave.
 */
using UnityEngine;
using System.Collections.Generic;
using TELVOVIO.Engine;
using System;
using DoDo.Utility;
using CodeStage.AntiCheat.ObscuredTypes;

public class DodoGameBlock : DodoGameScript
{
	
	protected DodoGameBlockManager _BlockManager;

	public Vector3 _EntryPosition;
	public Vector3 _ExitPosition;
	
	protected DodoGameBlock _PreviousBlock;
	protected DodoGameBlock _NextBlock;

	/// <summary>
	/// Distance covered in this block, summed from displacement magnitudes by the subclasses'
	/// UpdateProgression.
	/// </summary>
	protected float _fProgression;
	/// <summary>
	/// Entry-to-exit vector, set in Start; Length is its magnitude.
	/// </summary>
	protected Vector3 _vDirection;

    [NonSerialized]
	public bool _bSpeedBlock;

	public GameObject _HollowLogDoor;
	
	protected bool _bNeedItemSpawn;
	
	protected DodoLDEggGroup[] _EggSpawners;

	public GameObject _ActiveWave;

	public List<DodoNextBlock> _NextBlockList = new List<DodoNextBlock>();
	
	/// <summary>
	/// Objects registered to this block; cleared on every Reinit and pooled by ReleaseItems.
	/// </summary>
	protected List<GameObject> _ItemList = new List<GameObject>();

	/// <summary>
	/// Spawners are split by their _Permanent flag: SpawnPermanentBonus handles the permanent ones
	/// together, and SpawnItem, SpawnFeather and SpawnLife pick from the others at random.
	/// </summary>
	protected List<DodoLDBonusItem> _PermanentFeatherSpawner = new List<DodoLDBonusItem>();
	protected List<DodoLDBonusItem> _FeatherSpawner = new List<DodoLDBonusItem>();
	protected List<DodoLDBonusItem> _PermanentBonusSpawner = new List<DodoLDBonusItem>();
	protected List<DodoLDBonusItem> _BonusSpawner = new List<DodoLDBonusItem>();
	
	/// <summary>
	/// -1 draws gizmos for every wave; an index inside _WaveList draws only that wave.
	/// </summary>
	public int _GizmoWaveIndex = -1;
	
	public List<GameObject> _WaveList = new List<GameObject>();

    public DodoGameBlock PreviousBlock
	{
		get { return _PreviousBlock; }
		set { _PreviousBlock = value; }
	}
	
	public DodoGameBlock NextBlock
	{
		get { return _NextBlock; }
		set { _NextBlock = value; }
	}
	
	public float Progression
	{
		get { return _fProgression; }
	}
	
	public float Length
	{
		get { return _vDirection.magnitude; }
	}
	


	void Start()
	{
       _vDirection = _ExitPosition-_EntryPosition;
	   // Block manager singleton, used by the subclasses to spawn waves and pass to the next
	   // block.
	   _BlockManager = DodoGameBlockManager.instance;
	}
	
	protected virtual void InitBlock() {

	}

	public virtual void InitWave() { 

	}

	public void Reinit() {

		// The null check makes the child search and spawnpoint registration run only on the first
		// Reinit; later calls reuse the cached egg groups.
		if(_EggSpawners==null) {
			_EggSpawners = GetComponentsInChildren<DodoLDEggGroup>(true);

            //Permet de récupérer tous les spawnpoints et de les reset.
            DodoLDItem[] spawnpoints = GetComponentsInChildren<DodoLDItem>(true);
            foreach(DodoLDItem spawnpoint in spawnpoints)
            {
                spawnpoint.RegisterItem();
            }
        }

        _fProgression = 0;
		
		InitBlock();

        _ActiveWave = null;

		_ItemList.Clear();

        if (_HollowLogDoor)
        {
            // The door is active while any of the four bonus modes is on.
            bool doorState = DodoGameManager.instance.SpeedBonusActivated ||
             DodoGameManager.instance.IndyBonusActivated ||
             DodoGameManager.instance.SpartaBonusActivated ||
             DodoGameManager.instance.TopGunBonusActivated;
            SetDoorState(doorState);
        }
		
		SpawnEgg();

        SpawnPermanentBonus();

        SpawnItem();
		
		if(DodoGameManager.instance._Player.JumpCounter == 0)
			SpawnFeather();
	}
	
	void Update()
	{
		UpdateBlock();
	}

	protected virtual void UpdateBlock () {
	
	}

	public virtual void UpdateProgression(Vector3 p_vDisplacement) {

    }
	
	public virtual Vector3 GetBlockDirection() {
		return Vector3.zero;
	}

	public void RegisterItem(GameObject item) {
		_ItemList.Add(item);
	}
	
	public void UnRegisterItem(GameObject item) {
		_ItemList.Remove(item);
	}

	/// <summary>
	/// Destroyed entries are skipped; the list itself is not cleared here, since Reinit does that.
	/// </summary>
	public void ReleaseItems(){
		foreach(GameObject item in _ItemList) {
			if(item!=null)
				Singleton<ObjectPool>.Instance.PoolObject(item);
		}

	}

	public void RegisterBonusSpawner(DodoLDBonusItem p_bonus) {
        if (p_bonus._Permanent) _PermanentBonusSpawner.Add(p_bonus);
        else _BonusSpawner.Add(p_bonus);
	}
	
	public void RegisterFeatherSpawner(DodoLDBonusItem p_bonus) {
        if (p_bonus._Permanent) _PermanentFeatherSpawner.Add(p_bonus);
        else _FeatherSpawner.Add(p_bonus);
    }
	
	public void SpawnEgg() {
		
		if(_EggSpawners==null || _EggSpawners.Length == 0) return;
		
		int spawnerIndex = UnityEngine.Random.Range(0, _EggSpawners.Length);
		
		DodoLDEggGroup group = _EggSpawners[spawnerIndex];
		
		// The chosen group stays empty when it sits in the trunk and the log door is active; no
		// other group is tried.
		if(!group._bGroupInTrunk || !_HollowLogDoor.activeSelf) {
		    _EggSpawners[spawnerIndex].SpawnEggs();
        }
        

    }

	public void ChangeEggState() {

		for(int i = 0;i < _ItemList.Count ; i++) 
		{
			DodoEggItem item = _ItemList[i].GetComponent<DodoEggItem>();
			if(item)
				item.ChangeState(false);
				
		}
		
		// Recurses along the NextBlock chain, so every following block's eggs change too.
		if(_NextBlock != null) _NextBlock.ChangeEggState();
	}

	public void ActivateEggInGame() {
		
		for(int i = 0;i < _ItemList.Count ; i++)
		{
			DodoEggItem item = _ItemList[i].GetComponent<DodoEggItem>();
			if(item)
				item.ActivateEgg();
				
		}
	}

    public void SpawnPermanentBonus()
    {

        // -1 means no permanent feather spawner turns into a life.
        int indexToSpawn = -1;
        bool lifeSpawned = false;
        if (DodoGameBlockManager.instance._canSpawnLife)
        {
            if (_PermanentFeatherSpawner.Count > 0)
            {
                // Below 2 lives a random permanent feather spawner is chosen for a life; otherwise
                // lifeSpawned is set anyway, so the manager's _canSpawnLife flag is still
                // consumed.
                if (DodoGameManager.instance._Player.Life < 2)
                {
                    indexToSpawn = UnityEngine.Random.Range(0, _PermanentFeatherSpawner.Count);
                }
                else
                    lifeSpawned = true;
            }

        }

        // Without the Jump booster every permanent feather spawner spawns. For example, with three
        // spawners, 1 life and index 2, spawner 2 calls SpawnLife, spawners 0 and 1 call
        // SpawnItem, and _canSpawnLife turns false.
        if (TELVOVIO.Engine.Singleton<TELVOVIO.Engine.BoosterManager>.Instance == null || !TELVOVIO.Engine.Singleton<TELVOVIO.Engine.BoosterManager>.Instance.IsSelected("Jump") )
        {
            for (int i = 0; i < _PermanentFeatherSpawner.Count; i++)
            {
                if (i == indexToSpawn)
                {
                    _PermanentFeatherSpawner[i].SpawnLife();
                    lifeSpawned = true;
                }
                else
                    _PermanentFeatherSpawner[i].SpawnItem();
            }
        }
        else if(indexToSpawn != -1)
        {
            _PermanentFeatherSpawner[indexToSpawn].SpawnLife();
            lifeSpawned = true;

        }
        if (DodoGameBlockManager.instance._canSpawnLife && lifeSpawned)
            DodoGameBlockManager.instance._canSpawnLife = false;

        // Permanent bonuses are skipped while any bonus mode is active.
        if(!DodoGameManager.instance.SpeedBonusActivated && !DodoGameManager.instance.TopGunBonusActivated
            && !DodoGameManager.instance.IndyBonusActivated && !DodoGameManager.instance.SpartaBonusActivated)
        {
            foreach(DodoLDBonusItem permanentBonus in _PermanentBonusSpawner)
            {
                permanentBonus.SpawnItem();
            }
        }

    }

	/// <summary>
	/// Returns false when there is no non-permanent bonus spawner or a bonus mode is active;
	/// otherwise one random spawner spawns and it returns true.
	/// </summary>
	public bool SpawnItem() {
		
		if(_BonusSpawner.Count == 0) return false;
		
		if(DodoGameManager.instance.SpeedBonusActivated || DodoGameManager.instance.TopGunBonusActivated
			|| DodoGameManager.instance.IndyBonusActivated || DodoGameManager.instance.SpartaBonusActivated)
			return false;
		

		int spawnerIndex = UnityEngine.Random.Range(0, _BonusSpawner.Count);
				
		_BonusSpawner[spawnerIndex].SpawnItem();

        return true;
    }
	
	public void SpawnFeather() {
		
		if(_FeatherSpawner.Count == 0 || (TELVOVIO.Engine.Singleton<TELVOVIO.Engine.BoosterManager>.Instance != null && TELVOVIO.Engine.Singleton<TELVOVIO.Engine.BoosterManager>.Instance.IsSelected("Jump")) ) return;
		
		int spawnerIndex = UnityEngine.Random.Range(0, _FeatherSpawner.Count);
		
		_FeatherSpawner[spawnerIndex].SpawnItem();
				
	}

	public void SpawnLife() {
		if(_FeatherSpawner.Count == 0) return;

		int spawnerIndex = UnityEngine.Random.Range(0, _FeatherSpawner.Count);
		
		_FeatherSpawner[spawnerIndex].SpawnLife();
	}

	public GameObject GetRandomWave() {
		if(_WaveList.Count == 0)return null;
		
		int index = 0;

		// Ordered mode shares the manager's NextWaveIndex across blocks and wraps it to 0 once it
		// reaches this block's wave count.
		if(DodoGameBlockManager.instance._OrderWave) {

			if(DodoGameBlockManager.instance.NextWaveIndex >= _WaveList.Count) {
				DodoGameBlockManager.instance.NextWaveIndex = 0;
			}
			index = DodoGameBlockManager.instance.NextWaveIndex;
			DodoGameBlockManager.instance.NextWaveIndex += 1;
		} else {
		
			// Weighted pick: waves above the current difficulty weigh 0 and the others weigh 1.
			// For example, difficulties 1, 3, 2, 5 at difficulty 2 give weights 1, 0, 1, 0 and a
			// total of 2; a draw of 1.4 passes the running total 1 at wave 0 and stops at 2 on
			// wave 2.
			float fMaxWeight = 0;		
			for(int i = 0;i < _WaveList.Count; i++) {
				
				DodoEnemyWave wave = _WaveList[i].GetComponent<DodoEnemyWave>();
				if(wave) {
				
					fMaxWeight += GetWaveWeight(wave);
				}
			}
			float fRandomWeightValue = UnityEngine.Random.Range(0, fMaxWeight);
			float fCurrentWeight = 0;
			
			for(int i = 0; i < _WaveList.Count; i++) {
				
				DodoEnemyWave wave = _WaveList[i].GetComponent<DodoEnemyWave>();
				if(wave) {
	
					fCurrentWeight += GetWaveWeight(wave);
					
					if(fRandomWeightValue<fCurrentWeight) {
						index = i;
						break;
					}
				}
			}
		}
		
		// index stays 0 when nothing matched, for example when every wave weighs 0, so the first
		// wave is returned.
		return _WaveList[index];
	}
	
	private float GetWaveWeight(DodoEnemyWave p_Wave) {
		if(p_Wave._Difficulty > DodoGameManager.instance.WaveDifficulty)
			return 0;
		
		return 1;
	}

	public void SetDoorState(bool state) {
		if(_HollowLogDoor)
			_HollowLogDoor.SetActive(state);
	}
	
	public virtual void OnDrawGizmos() {
		if(_GizmoWaveIndex == -1)
		{	
			for(int i = 0;i < _WaveList.Count; i++) {
				DodoEnemyWave wave = _WaveList[i].GetComponent<DodoEnemyWave>();
			        wave.OnDrawGizmos();
			}
		}else if(_GizmoWaveIndex>-1 && _GizmoWaveIndex<_WaveList.Count) {
				DodoEnemyWave wave = _WaveList[_GizmoWaveIndex].GetComponent<DodoEnemyWave>();
			    wave.OnDrawGizmos();
		}
	}

	[Serializable]
	public class DodoNextBlock{
		public string _sBlockName;
		public GameObject _GameBlock;
		public float _fSpawnPercentage;
		public bool _bLockValue;
	}
}
