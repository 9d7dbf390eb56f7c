/*
 * Turns pointer events into drag displacement and a double-tap jump flag. It follows one pointer
 * at a time by id and ignores the rest until that pointer is released. GetDisplacement and DoJump
 * each use up what they return, so every call reports only what happened since the previous one.
 */
using UnityEngine;

using TELVOVIO.Engine;

public class DodoInput : PointerInputController.Listener
{
	// ------------------------------ Listener ---------------------------------
	// Controller
	private PointerInputController _InputController;
	
	public DodoInput( DodoGameManager p_Manager )
    {
        // Registers with the shared pointer controller as soon as it is constructed.
        _InputController = Singleton<PointerInputController>.Instance;

        _InputController.registerListener(this);

        _touchId = -1;
    }

    /// <summary>
    /// -1 means no pointer is being tracked.
    /// </summary>
    public int _touchId = -1;
	public Vector2 _oldPosition = Vector2.zero;
	public Vector2 _currentPosition = Vector2.zero;

    public bool _EnableJump = true;

    private bool _bJump = false;
    private float _fDoubleclickDelay = 0.3f;
    private float _fFirstClickTime = 0f;
    private float _fFirstReleaseTime = 0f;

    public void onPointerDown(int _id, Vector2 p_vPosition)
    {
        // Further pointers are ignored while one is down.
        if (_touchId != -1)
            return;  

        _touchId = _id;
        _oldPosition = p_vPosition;
        _currentPosition = p_vPosition;

		if (_EnableJump == true)
		{
	        if (DodoGameManager.instance.State == DodoGameManager.GameState.InGame && !DodoGameManager.instance.TopGunBonusActivated)
	        {
	            // A double tap counts only when the normal jump fails. The press must come within
	            // 0.3 s of the previous failed press and more than 0.01 s after the last release.
	            // Example: a failed press at 1.00, release at 1.10, press at 1.20: 0.2 < 0.3 and
	            // 0.1 > 0.01, so a jump is flagged.
	            if (DodoGameManager.instance._Player.PlayerJump() == false)
	            {
	                if (Time.realtimeSinceStartup - _fFirstClickTime < _fDoubleclickDelay && Time.realtimeSinceStartup - _fFirstReleaseTime > 0.01f)
	                {
	                    _bJump = true;
	                }

	                _fFirstClickTime = Time.realtimeSinceStartup;
				}
        	}
		}
    }

    public void onPointerUp(int _id, Vector2 p_vPosition)
    {
        if (_touchId != _id)
            return;
        
        _touchId = -1;
        _oldPosition = Vector3.zero;
        _currentPosition = Vector3.zero;

        // This release time is used by the double-tap check in onPointerDown.
        _fFirstReleaseTime = Time.realtimeSinceStartup;
	}

    public void onPointerDrag(int _id, Vector2 p_vPosition)
    {
        if(_touchId != _id)
            return;

        _currentPosition = p_vPosition;
	}
	
	// Returns the displacement between last update
	public Vector2 GetDisplacement()
    {
		if (_touchId == -1)
			return Vector2.zero;
		
		// The pixel delta is divided by screen height, scaled by playable zone height and touch
		// sensitivity, and y is flipped. Example: 54 px on a 1080 px screen with zone height 10
		// and sensitivity 1 gives 0.5.
		Vector2 translate = ( _currentPosition - _oldPosition );
		translate /= Screen.height;
        translate *= DodoGameManager.instance.GetPlayableZoneHeight() * DodoGameManager.instance._GameParams._GameplayParam._TouchSensibility;

        translate.y = -translate.y;

        // Moving the reference point makes the next call return only the movement since this one.
        _oldPosition = _currentPosition;
		
		return translate;
	}
	
	public bool DoJump()
    {
		// The flag is cleared when read, so one double tap yields one jump.
		if( _bJump )
        {
			_bJump = false;
			return true;
		}
		return false;
    }
}
