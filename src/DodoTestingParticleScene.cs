using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test scene previewing particle effects: keys 1 to 3 or the GUI pick a group, and the arrows
/// cycle effects within it.
/// </summary>
public class DodoTestingParticleScene : MonoBehaviour
{
	public Transform _Dodo;

	#region editor particlegroups gui

	// Type of particle effect and group.
	public ParticleType _ParticleType;
	public DodoParticleGroup _DodoParticleGroup=new DodoParticleGroup();
	public BurstParticleGroup _BurstParticleGroup= new BurstParticleGroup();
	public TrailParticleGroup _TrailParticleGroup= new TrailParticleGroup();

	public enum ParticleType
	{
		Dodo,
		Burst,
		Trail,
	}

	#endregion
	
	// Current particle group.
	private ParticleGroup _CurrentParticleGroup;
	// GUI index state.
	private int modeSelection = 0;

	// ********************************************************************************

	// Use this for initialization
	void Start()
	{
		// Runs before the _Scene links are set, which only works because no group's OnActivate
		// touches _Scene while its index is still -1.
		SetParticleType( ParticleType.Dodo );

		_DodoParticleGroup._Scene = this;
		_BurstParticleGroup._Scene = this;
		_TrailParticleGroup._Scene = this;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Assumes Start already set a current group; it is never null after that.
		_CurrentParticleGroup.OnUpdate();

		if( Input.GetKeyDown( KeyCode.Alpha1 ) || Input.GetKeyDown( KeyCode.Keypad1 ) )
		{
			SetParticleType( ParticleType.Dodo);
		}
		else if( Input.GetKeyDown( KeyCode.Alpha2 ) || Input.GetKeyDown( KeyCode.Keypad2 ) )
		{
			SetParticleType( ParticleType.Burst );
		}
		else if( Input.GetKeyDown( KeyCode.Alpha3 ) || Input.GetKeyDown( KeyCode.Keypad3 ) )
		{
			SetParticleType( ParticleType.Trail);
		}

		if( Input.GetKeyDown( KeyCode.LeftArrow ) )
		{
			_CurrentParticleGroup.OnPreviousParticle();
		}
		else if( Input.GetKeyDown( KeyCode.RightArrow ) )
		{
			_CurrentParticleGroup.OnNextParticle();
		}
	}

	// Set the type of particle.
	private void SetParticleType( ParticleType type )
	{
		if( _CurrentParticleGroup != null )
		{
			_CurrentParticleGroup.OnDeactivate();
		}

		_ParticleType = type;
		// Keeps the GUI grid in step with keyboard changes, so OnGUI does not see a difference and
		// switch back.
		modeSelection = (int)type;
		switch( type )
		{
			case ParticleType.Dodo:
				_CurrentParticleGroup = _DodoParticleGroup;
				break;
			case ParticleType.Burst:
				_CurrentParticleGroup = _BurstParticleGroup;
				break;
			case ParticleType.Trail:
				_CurrentParticleGroup = _TrailParticleGroup;
				break;
		}

		if( _CurrentParticleGroup != null )
		{
			_CurrentParticleGroup.OnActivate();
		}
	}
	
	#region editor particlegroups gui
	/// <summary>
	/// Cycles backward with wraparound: Dodo goes to Trail.
	/// </summary>
	public void PreviousParticleType()
	{
		if( _ParticleType == ParticleType.Burst )
		{
			SetParticleType( ParticleType.Dodo);
		}
		else if( _ParticleType == ParticleType.Trail)
		{
			SetParticleType( ParticleType.Burst );
		}
		else if( _ParticleType == ParticleType.Dodo)
		{
			SetParticleType( ParticleType.Trail);
		}
	}
	
	/// <summary>
	/// Cycles forward with wraparound: Trail goes to Dodo.
	/// </summary>
	public void NextParticleType()
	{
		if( _ParticleType == ParticleType.Trail)
		{
			SetParticleType( ParticleType.Dodo);
		}
		else if( _ParticleType == ParticleType.Dodo)
		{
			SetParticleType( ParticleType.Burst );
		}
		else if( _ParticleType == ParticleType.Burst )
		{
			SetParticleType( ParticleType.Trail);
		}
	}

	// Mode selection GUI.
	void OnGUI()
	{
		GUI.Box( new Rect( 5, 20, Screen.width - 10, 150 ), string.Empty );
		GUILayout.BeginArea( new Rect( 5, 20, Screen.width - 10, 200 ) );
		// Button order must match the ParticleType order, since the returned index is cast
		// straight to the enum.
		int selection = GUILayout.SelectionGrid( modeSelection, new string[] { "1 - Dodo", "2 - Burst", "3 - Trail" }, 3 );
		if( modeSelection != selection )
		{
			modeSelection = selection;
			SetParticleType( (ParticleType)selection );
		}
		GUILayout.Label( ">>> Left and Right arrow to change effects <<<" );
		GUILayout.EndArea();

		// Drawn after the area ends; the group opens its own area lower on the screen.
		_CurrentParticleGroup.OnGUI();
	}

	/// <summary>
	/// Particle interface controlling child classes.
	/// </summary>
	public abstract class ParticleGroup
	{
		[HideInInspector]
		public DodoTestingParticleScene _Scene;
		// Abstract functions that children must implement.
		public abstract void OnActivate();
		public abstract void OnDeactivate();
		public abstract void OnUpdate();
		public abstract void UpdateParticle();
		public abstract void OnGUITitle();
		public abstract void OnGUIDescription();

		// List of particles in group.
		[HideInInspector]
		public int _ParticleIndex = -1;
		public List<GameObject> _Particles = new List<GameObject>();

		// Iterate to the next particle.
		public void OnNextParticle()
		{
			// Past the last effect wraps to -1 (none), so the cycle is none, 0 ... Count-1, none.
			_ParticleIndex++;
			if( _ParticleIndex >= _Particles.Count )
			{
				_ParticleIndex = -1;
			}

			UpdateParticle();
		}

		// Iterate to the previous particle.
		public void OnPreviousParticle()
		{
			_ParticleIndex--;
			// Going below none wraps to the last effect; with an empty list that is -1 again.
			if( _ParticleIndex <= -2 )
			{
				_ParticleIndex = _Particles.Count-1;
			}

			UpdateParticle();
		}

		// GUI per group.
		public void OnGUI()
		{
			GUILayout.Space( 20 );
			GUILayout.BeginArea( new Rect( 5, 70, Screen.width - 10, 200 ) );
			GUILayout.BeginHorizontal();
			OnGUIDescription();
			GUILayout.EndHorizontal();
			
			GUILayout.Space( 10 );
			GUILayout.BeginHorizontal();
			GUILayout.Label( "Effect", GUILayout.Width( 50 ) );
			// Previous button.
			if( GUILayout.Button( "<", GUILayout.Width( 20 ) ) )
			{
				OnPreviousParticle();
			}
			// Current particle.
			if( _ParticleIndex == -1 )
			{
				GUILayout.Label( "None", GUILayout.Width( 190 ) );
			}
			else
			{
				// Relies on the index being within range, which the wrap logic maintains unless
				// the list shrinks at runtime.
				GUILayout.Label( _Particles[ _ParticleIndex ].name, GUILayout.Width( 190 ) );
			}
			// Next button.
			if( GUILayout.Button( ">", GUILayout.Width( 20 ) ) )
			{
				OnNextParticle();
			}
			GUILayout.EndHorizontal();

			GUILayout.EndArea();
		}
	}

	/// <summary>
	/// Dodo particle group type where mouse movement affects particles origin.
	/// </summary>
	[Serializable]
	public class DodoParticleGroup : ParticleGroup
	{
		// Current instantiated particle.
		private GameObject _CurrentParticle;

		// ********************************************************************************
		public DodoParticleGroup()
		{
		}

		// Functions called when group is activated or deactivated.
		public override void OnActivate()
		{
			InstantiateCurrentParticle();
		}

		public override void OnDeactivate()
		{
			DestroyCurrentParticle();
		}

		// Functions called when the current particle changes.
		public override void UpdateParticle()
		{
			DestroyCurrentParticle();
			InstantiateCurrentParticle();
		}

		private void InstantiateCurrentParticle()
		{
			// Instantiate and play particle effect of new index.
			if( _ParticleIndex > -1 )
			{
				GameObject spawn = (GameObject)Instantiate( _Particles[ _ParticleIndex ] );
				spawn.transform.parent = _Scene._Dodo;
				spawn.transform.position = _Scene._Dodo.position;
				_CurrentParticle = spawn;

				// Throws if the prefab has no ParticleSystem on itself or a child.
				spawn.GetComponentInChildren<ParticleSystem>().Play();
			}
		}
		
		private void DestroyCurrentParticle()
		{
			// Unity's overloaded null check also treats an already-destroyed object as null.
			if( _CurrentParticle != null )
			{
				// Destroy is deferred to the end of the frame, so the old and new effect briefly
				// coexist during UpdateParticle.
				Destroy( _CurrentParticle );
				_CurrentParticle = null;
			}
		}
		
		public override void OnUpdate()
		{
			// Move particle origin with right click.
			if( Input.GetMouseButton(1) )
			{
				Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				// Only hits on the "Obstacles" layer count; clicks elsewhere leave the Dodo in
				// place.
				if( Physics.Raycast( ray, out hit, Mathf.Infinity, LayerMask.GetMask( "Obstacles" ) ) )
				{
					// Lerp by deltaTime*3 eases toward the hit point, covering about 5% of the gap
					// per frame at 60 fps rather than snapping.
					_Scene._Dodo.position = Vector3.Lerp(_Scene._Dodo.position, hit.point, Time.deltaTime * 3);
				}
			}
		}

		// GUI functions.
		public override void OnGUITitle()
		{
			GUILayout.Label( "Dodo particles", GUILayout.Width( 200 ) );
		}

		public override void OnGUIDescription()
		{
			GUILayout.Label( "Right click to move Dodo" );
		}
		
		// ********************************************************************************
	}

	/// <summary>
	/// Burst particle group type, requires pause so the particle can finish their lifetime.
	/// Instantiate particle on right click, at mouse collision point with level geometry.
	/// </summary>
	[Serializable]
	public class BurstParticleGroup : ParticleGroup
	{
		// Current instantiated particle.
		private GameObject _CurrentParticle;
		
		// ********************************************************************************
		public BurstParticleGroup()
		{
		}
		
		// Functions called when group is activated or deactivated.
		public override void OnActivate()
		{
			// Don't need to do anything.
		}
		
		public override void OnDeactivate()
		{
			DestroyCurrentParticle();
		}
		
		// Functions called when the current particle changes.
		public override void UpdateParticle()
		{
			DestroyCurrentParticle();
		}
		
		private void DestroyCurrentParticle()
		{
			if( _CurrentParticle != null )
			{
				Destroy( _CurrentParticle );
				_CurrentParticle = null;
			}
		}
		
		public override void OnUpdate()
		{
			// Uses ButtonDown, so each click spawns one burst and replaces the previous one.
			if( _ParticleIndex > -1 && Input.GetMouseButtonDown( 1 ) )
			{
				Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if( Physics.Raycast( ray, out hit, Mathf.Infinity, LayerMask.GetMask( "Obstacles" ) ) )
				{
					DestroyCurrentParticle();
					GameObject spawn = (GameObject)Instantiate( _Particles[ _ParticleIndex ] );
					// Not parented, so the burst stays where it was spawned.
					spawn.transform.position = hit.point;
					_CurrentParticle = spawn;
					spawn.GetComponentInChildren<ParticleSystem>().Play();
				}
			}
		}
		
		// GUI functions.
		public override void OnGUITitle()
		{
			GUILayout.Label( "Burst particles", GUILayout.Width( 200 ) );
		}

		public override void OnGUIDescription()
		{
			GUILayout.Label( "Right click to spawn particle" );
		}
		// ********************************************************************************
	}


	/// <summary>
	/// Trail particle group type, instantiate particle once and have it follow mouse movement.
	/// </summary>
	[Serializable]
	public class TrailParticleGroup : ParticleGroup
	{
		// Current instantiated particle.
		private GameObject _CurrentParticle;
		
		// ********************************************************************************
		public TrailParticleGroup()
		{
		}
		
		// Functions called when group is activated or deactivated.
		public override void OnActivate()
		{
			InstantiateCurrentParticle();
		}
		
		public override void OnDeactivate()
		{
			DestroyCurrentParticle();
		}
		
		// Functions called when the current particle changes.
		public override void UpdateParticle()
		{
			DestroyCurrentParticle();
			InstantiateCurrentParticle();
		}
		
		private void InstantiateCurrentParticle()
		{
			// Instantiate and play particle effect of new index.
			if( _ParticleIndex > -1 )
			{
				GameObject spawn = (GameObject)Instantiate( _Particles[ _ParticleIndex ] );
				_CurrentParticle = spawn;

				spawn.GetComponentInChildren<ParticleSystem>().Play();
			}
		}
		
		private void DestroyCurrentParticle()
		{
			if( _CurrentParticle != null )
			{
				Destroy( _CurrentParticle );
				_CurrentParticle = null;
			}
		}
		
		public override void OnUpdate()
		{
			// Runs every frame without a button; when the ray misses, the effect stays at its last
			// position.
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
				
			if( Physics.Raycast( ray, out hit, Mathf.Infinity, LayerMask.GetMask( "Obstacles" ) ) )
			{
				if( _CurrentParticle != null )
				{
					_CurrentParticle.transform.position = hit.point;
				}
			}
		}
		
		// GUI functions.
		public override void OnGUITitle()
		{
			GUILayout.Label( "Trail particles", GUILayout.Width( 200 ) );
		}

		public override void OnGUIDescription()
		{
			GUILayout.Label( "Move mouse" );
		}
		// ********************************************************************************
	}
	#endregion
}
