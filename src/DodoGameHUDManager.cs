/*
 * Drives the in-game HUD: localized game-over texts, countdown digits, feather and life icons, egg
 * and distance counters, pause state, the animated score tally on the end screen and a pool of
 * warning signs. OnInit must run first, because it resets the countdown index, builds the
 * warning-sign pool and hides the panels. OnStartGame then reveals the HUD through timed
 * coroutines and waits while _startGamePause is set before it notifies DodoGameManager.
 * StartCountdown and OnUpdateCountdown step _CountDownIndex down to -1 and then enable the pause
 * button. The end screen runs a tally coroutine and an input watcher side by side, and either one
 * finishes both through TerminateDisplayEndScreenCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELVOVIO;
using TELVOVIO.Engine;

public class DodoGameHUDManager : MonoBehaviour
{
	/// <summary>
	/// Each field holds a key that OnInitLocalization passes to LocalizationManager.Get; the class
	/// is serializable so the keys can be edited in the inspector.
	/// </summary>
	[System.Serializable]
	public class LocalizationKeys
	{
		[LocalizationKey]
		public string DodoGameOver = "DodoGameOver";

		[LocalizationKey]
		public string DodoNewRecord = "DodoNewRecord";

		[LocalizationKey]
		public string DodoNotNewRecord = "DodoNotNewRecord";

		[LocalizationKey]
		public string DodoQuit = "DodoQuit";
	}

	public DodoGameHUDManager.LocalizationKeys localizationKeys = new DodoGameHUDManager.LocalizationKeys();

	public UILabel _LocalizationGameOverTitle;
	
	public UILabel _LocalizationGameOverNewRecord;
	
	public UILabel _LocalizationGameOverNotNewRecord;
	
	public UILabel _LocalizationGameOverQuit;

	public GameObject _HUDPanel = null;

	public GameObject _PausePanel = null;
	
	public GameObject _PauseButton = null;

	/// <summary>
	/// Index of the countdown digit currently shown. OnInit resets it to the last tween slot, so
	/// three tweens count 2, 1, 0, and -1 means the countdown is over.
	/// </summary>
	public int _CountDownIndex = 3;
	public UITweener[] _CountDownTween = new UITweener[3];

	public UILabel _EggLabel;
	public UILabel _DistanceLabel;

	public UISprite[] _FeatherSprites;	
	public UISprite _GoldFeatherSprite;
	
	public UISprite[] _LifeSprites;
	public UISprite _LifeBackground;

	public GameObject _GameOverPanel = null;
	public GameObject _GameOverValidateButton = null;
	public UILabel _GameOverEggsLabel = null;
	public UILabel _GameOverDistanceLabel = null;
	public UILabel _GameOverEnemiesKilledLabel = null;
	public UILabel _GameOverTotalLabel = null;
	public UISprite _GameOverBestScoreTrophy;
	public UILabel _GameOverBestScoreLabel = null;
	public UILabel _GameOverNotBestScoreLabel = null;
	public SoundElement _GameOverNewScoreSound = null;
	public SoundElement _GameOverIncreaseScoreSound = null;

	public GameObject _WarningSignPanel = null;
	/// <summary>
	/// Next pool slot that GetWarningSign hands out; it wraps back to zero.
	/// </summary>
	private int _WarningSignNextIndex = 0;
	private List<UISprite> _WarningSignList = new List<UISprite>(10);

	/// <summary>
	/// Set by DisplayPauseScreen; OnStartGameCoroutine waits on it before it reports the HUD as
	/// complete.
	/// </summary>
	private bool _startGamePause = false;
	/// <summary>
	/// Lets the life help show only once per run; CoroutineActivateLifes or DisplayLifeHelp clears
	/// it.
	/// </summary>
	private bool _firstTimeHelp = false;
	
	public void OnInit()
	{
		OnInitLocalization();
		
		// Resetting here lets each new run start the countdown from the last tween again.
		_CountDownIndex = _CountDownTween.Length - 1;

		if(_PauseButton)
		{
			_PauseButton.SetActive(!DodoGameManager.instance._TestingParams.m_hidePauseButton);
			// The button stays disabled until OnUpdateCountdown finishes the countdown.
			_PauseButton.GetComponent<UIButton>().isEnabled = false;
		}

		OnInitWarningSign();

		foreach(var item in _LifeSprites)
		{
			// Life tweens start reversed; SetLifeCount later plays them forward or in reverse
			// depending on each icon's localScale.x.
			item.GetComponent<UITweener>().PlayReverse();
		}

		foreach (var item in _FeatherSprites)
		{
			item.gameObject.SetActive(false);
		}
		
		_GoldFeatherSprite.gameObject.SetActive(false);

		_GameOverBestScoreTrophy.gameObject.SetActive(false);
		_GameOverBestScoreLabel.gameObject.SetActive(false);
		_GameOverNotBestScoreLabel.gameObject.SetActive(false);

		SetDistance(0);
		SetEggs(0);

		_GameOverPanel.SetActive(false);
		_HUDPanel.SetActive(false);
		_firstTimeHelp = true;
	}

	void OnInitLocalization()
	{
		_LocalizationGameOverTitle.text = LocalizationManager.Get(localizationKeys.DodoGameOver);
		_LocalizationGameOverNewRecord.text = LocalizationManager.Get(localizationKeys.DodoNewRecord);
		_LocalizationGameOverNotNewRecord.text = LocalizationManager.Get(localizationKeys.DodoNotNewRecord);
		_LocalizationGameOverQuit.text = LocalizationManager.Get(localizationKeys.DodoQuit);
	}
	
	public void OnStartGame()
	{
		StartCoroutine("OnStartGameCoroutine");
	}

	/// <summary>
	/// Sequence: after 1s the HUD shows with lives scaled to zero and feathers hidden; after
	/// another 1s feathers appear; 0.15s later lives start. ActivateLifes runs its own coroutine,
	/// so this one does not wait for it.
	/// </summary>
	IEnumerator OnStartGameCoroutine()
	{
		yield return new WaitForSeconds(1.0f);
		_HUDPanel.SetActive(true);
		// initialiser les valeurs de HUD
		foreach (var item in _LifeSprites)
		{
			// A zero scale matters because SetLifeCount plays a life forward only while
			// localScale.x is below 1.
			item.transform.localScale = Vector3.zero;
		}

		foreach (var item in _FeatherSprites)
		{
			item.gameObject.SetActive(false);
		}

		_GoldFeatherSprite.gameObject.SetActive(false);

		yield return new WaitForSeconds(1.0f);

		ActivateJump();

		yield return new WaitForSeconds(0.15f);
		
		ActivateLifes();

		DodoGameManager.instance._InGameHelp.ShowJumpsHelp();

		// Yields once per frame while paused, so OnDisplayHUDComplete is not called during a
		// pause.
		while(_startGamePause)
		{
			yield return null;
		}
		DodoGameManager.instance.OnDisplayHUDComplete();
	}
	
	public void ActivateLifes(bool force = false)
	{
		StartCoroutine(CoroutineActivateLifes(force));
	}

	IEnumerator CoroutineActivateLifes(bool force = false)
	{
		// The condition reads force || (booster present && Life selected), so force skips the
		// booster check entirely.
		if(force || (BoosterManager.Instance != null) && BoosterManager.Instance.IsSelected("Life"))
		{
			// Lives appear from the last sprite to the first, 0.15s apart; the help shows after
			// the last one.
			for (int _i = _LifeSprites.Length - 1; _i >= 0; --_i)
			{
				_LifeSprites[_i].gameObject.SetActive(true);
				yield return new WaitForSeconds(0.15f);
			}
			
			DodoGameManager.instance._InGameHelp.ShowLifesHelp();
			_firstTimeHelp = false;
		}
	}
	
	public void ActivateJump()
	{
		StartCoroutine(CoroutineActivateJump());
	}
	
	IEnumerator CoroutineActivateJump()
	{
		// With the Jump booster, every regular feather is hidden and only the gold one shows;
		// otherwise the feathers appear one by one, 0.15s apart.
		if((BoosterManager.Instance != null) && BoosterManager.Instance.IsSelected("Jump"))
		{
			for (int _i = 0; _i < _FeatherSprites.Length; ++_i)
			{
				_FeatherSprites[_i].gameObject.SetActive(false);
			}
			
			_GoldFeatherSprite.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.15f);
		}
		else
		{
			for (int _i = 0; _i < _FeatherSprites.Length; ++_i)
			{
				_FeatherSprites[_i].gameObject.SetActive(true);
				yield return new WaitForSeconds(0.15f);
			}
		}
	}

	/// <summary>
	/// Returns false when the current slot is empty so the caller can skip the countdown; otherwise
	/// it shows the first digit.
	/// </summary>
	public bool StartCountdown()
	{
		if( _CountDownTween[_CountDownIndex] == null)
			return false;
		
		_CountDownTween[_CountDownIndex].gameObject.SetActive(true);
		
		return true;
	}

	/// <summary>
	/// Called on each tick: hides the current digit, steps down, then shows the next digit and
	/// plays the sound for that index. With three tweens the results are 2→1 false, 1→0 false and
	/// 0→-1 true, and the pause button is enabled on that last call.
	/// </summary>
	public bool OnUpdateCountdown()
	{
		_CountDownTween[_CountDownIndex].gameObject.SetActive(false);

		_CountDownIndex--;

		if(_CountDownIndex >=0)
		{
			_CountDownTween[_CountDownIndex].gameObject.SetActive(true);
			DodoGameManager.instance._Player._SoundBehaviour.CountdownSound.Play(_CountDownIndex);
			return false;
		}
		_PauseButton.GetComponent<UIButton>().isEnabled = true;
		return true;
	}

	public void DisplayPauseScreen(bool display)
	{
		if(_PausePanel!=null)
		{
			_PauseButton.GetComponent<UIButton>().isEnabled = !display;
		}

		// The guard skips the countdown once it is over, when the index is -1; otherwise the
		// current digit's tween is frozen during the pause.
		if(_CountDownIndex>=0)
		{
			_CountDownTween[_CountDownIndex].GetComponent<UITweener>().enabled = !display;
		}

		_startGamePause = display;			
	}
	
	public void SetDistance(int dist)
	{
		_DistanceLabel.text = dist.ToString();
	}

	public void SetEggs(int eggs)
	{
		_EggLabel.text = eggs.ToString();
	}

	public void DisplayLifeHelp()
	{
		if(_firstTimeHelp)
		{
			DodoGameManager.instance._InGameHelp.ShowLifesHelp();
			_firstTimeHelp = false;
		}
	}
	
	/// <summary>
	/// Lives below count grow if localScale.x &lt; 1, and the rest shrink if localScale.x &gt; 0,
	/// so tweens already at their end are not replayed. With count 2 and three sprites, sprites 0
	/// and 1 play forward and sprite 2 plays in reverse.
	/// </summary>
	public void SetLifeCount(int count)
	{
		for (int _i = 0; _i < _LifeSprites.Length; ++_i)
		{
			GameObject _target = _LifeSprites[_i].gameObject;

			if(_i < count)
			{
				Vector3 _scale = _target.transform.localScale;
				if(_scale.x < 1)
				{
					_target.GetComponent<UITweener>().PlayForward();
				}
			}
			else if (_target.transform.localScale.x > 0)
			{
				_target.GetComponent<UITweener>().PlayReverse();
			}
		}
	}

	public void SetFeatherCount(int count)
	{
		// With the Jump booster the gold feather replaces the regular ones, so the count is not
		// shown.
		if((BoosterManager.Instance != null) && BoosterManager.Instance.IsSelected("Jump"))
		{
			return;
		}
		
		for (int _i = 0; _i < _FeatherSprites.Length; ++_i)
		{
			GameObject _target = _FeatherSprites[_i].gameObject;

			if(_i <count)
			{
				Vector3 _scale = _target.transform.localScale;
				if(_scale.x <1)
				{
					_target.GetComponent<UITweener>().PlayForward();
				}
			}
			else if (_target.transform.localScale.x > 0)
			{
				_target.GetComponent<UITweener>().PlayReverse();
			}
		}
	}

	public void DisplayEndScreen()
	{
		// When Failure is set the results show at once; otherwise a booster popup offers a revive,
		// and declining leads to FinalEndScreen.
		if (DodoGameManager.instance.Failure)
		{
			FinalEndScreen();
		}
		else
		{
			PopupBoosterFailure.Toggle(
				() => DodoGameManager.instance.ReviveDodo(),
				() => FinalEndScreen());
		}
	}

	public void FinalEndScreen()
	{
		// Updated first so that the IsBestScore and BestScore values read in
		// TerminateDisplayEndScreenCoroutine reflect this run.
		DodoGameManager.instance._Score.UpdateBestScore();
		
		_GameOverPanel.SetActive(true);
		
		Tweener _tween = _GameOverPanel.GetComponentInChildren<Tweener>();
		
		_tween.callbackOnShown = new List<EventDelegate>() { new EventDelegate( () => 
          {
             
             StartCoroutine("DisplayEndScreenCoroutine");
             StartCoroutine("DisplayEndScreenInputCoroutine");
          } )};
		
		// Fires once HideEndScreen has hidden the panel and hands the final score to
		// ScoreScreenActions.EndGame.
		_tween.callbackOnHidden = new List<EventDelegate>() { new EventDelegate( () => 
		   {
		   ScoreScreenActions.EndGame(DodoGameManager.instance._Score.GetFinalScore());
		   } )};
		
		// Stays hidden until TerminateDisplayEndScreenCoroutine shows it.
		_GameOverValidateButton.SetActive(false);
		
		_tween.Show();
		
		_GameOverEggsLabel.text = "0";
		_GameOverTotalLabel.text = "0";
		_GameOverDistanceLabel.text = "0";
		_GameOverEnemiesKilledLabel.text = "0";
	}

	/// <summary>
	/// Counts each category up in turn and carries the running total into the next. Enemy points
	/// are not added afterwards because that count is the last one; the exact final values come
	/// from the Score getters in TerminateDisplayEndScreenCoroutine.
	/// </summary>
	IEnumerator DisplayEndScreenCoroutine()
	{
		int total = 0;

		yield return new WaitForSeconds( 0.5f);

		yield return StartCoroutine(DisplayScore(_GameOverEggsLabel, DodoGameManager.instance._Score.EggCounter, 0, DodoGameManager.instance._GameParams._GameplayParam._PointPerEgg));

		total += DodoGameManager.instance._GameParams._GameplayParam._PointPerEgg * DodoGameManager.instance._Score.EggCounter;

		yield return StartCoroutine(DisplayScore(_GameOverDistanceLabel, (int)DodoGameManager.instance._Score.DistanceTraveled, total, DodoGameManager.instance._GameParams._GameplayParam._PointPerMeter));

		total += DodoGameManager.instance._GameParams._GameplayParam._PointPerMeter * (int)DodoGameManager.instance._Score.DistanceTraveled;

		yield return StartCoroutine(DisplayScore(_GameOverEnemiesKilledLabel, DodoGameManager.instance._Score.EnemiesKilled, total, DodoGameManager.instance._GameParams._GameplayParam._PointPerEnemyKilled));

		yield return new WaitForSeconds( 0.5f );

		TerminateDisplayEndScreenCoroutine();
	}

	IEnumerator DisplayScore(UILabel pScoreLabel, int pScore, int pStartTotalScore, int pScorePerStep)
	{
		int score = 0;
		int objectiveScore = pScore;
		// The step is about a tenth of the target plus one. For a target of 47: step = (int)4.7 +
		// 1 = 5, so the score goes 5, 10, … 45, then a last step of 2 reaches 47. Each tick adds
		// step × pScorePerStep to the total, plays a sound and waits 0.05s.
		int step = (int)( objectiveScore * 0.5f/ 5 ) + 1;
		int total = pStartTotalScore;
		int scorePerStep = pScorePerStep;

		// A target of zero or less skips both the loop and the 0.5s pause.
		if( objectiveScore > 0 )
		{
			while( score < objectiveScore )
			{
				if( score + step < objectiveScore )
				{
					score += step;
					total += step * scorePerStep;
				}
				else
				{
					int lastStep = objectiveScore - score;
					score += lastStep;
					total += lastStep * scorePerStep;
				}
				
				pScoreLabel.text = TELVOVIO.NumberExtensions.MakeThousandSeparations( score );
				_GameOverTotalLabel.text = TELVOVIO.NumberExtensions.MakeThousandSeparations(total);

				_GameOverIncreaseScoreSound.Play();
				yield return new WaitForSeconds( 0.05f);
			}

			yield return new WaitForSeconds( 0.5f);
		}
	}

	/// <summary>
	/// Polls every frame; any key press jumps straight to the final values.
	/// </summary>
	IEnumerator DisplayEndScreenInputCoroutine()
	{
		while(true)
		{
			if(Input.anyKey)
			{
				TerminateDisplayEndScreenCoroutine();
			}
			yield return null;
		}
	}
	void TerminateDisplayEndScreenCoroutine()
	{
		// This stops every coroutine on this behaviour, both the tally and the input watcher,
		// whichever of the two called it.
		StopAllCoroutines();

		_GameOverEggsLabel.text = TELVOVIO.NumberExtensions.MakeThousandSeparations( DodoGameManager.instance._Score.GetEggScore() );
		_GameOverDistanceLabel.text = TELVOVIO.NumberExtensions.MakeThousandSeparations( DodoGameManager.instance._Score.GetDistanceScore() );
		_GameOverEnemiesKilledLabel.text = TELVOVIO.NumberExtensions.MakeThousandSeparations( DodoGameManager.instance._Score.GetEnemyKilledScore() );
		_GameOverTotalLabel.text = TELVOVIO.NumberExtensions.MakeThousandSeparations( DodoGameManager.instance._Score.GetFinalScore() );
		if( DodoGameManager.instance._Score.IsBestScore )
		{
			_GameOverBestScoreLabel.gameObject.SetActive(true);
			_GameOverBestScoreTrophy.gameObject.SetActive(true);

			_GameOverNewScoreSound.Play();
		}
		else
		{
			// The label's current text serves as the format string, so its {0} placeholder
			// receives the formatted best score.
			_GameOverNotBestScoreLabel.text = string.Format(_GameOverNotBestScoreLabel.text, TELVOVIO.NumberExtensions.MakeThousandSeparations( DodoGameManager.instance._Score.BestScore ));
			_GameOverNotBestScoreLabel.gameObject.SetActive(true);
		}
		
		_GameOverValidateButton.SetActive(true);
	}

	public void HideEndScreen()
	{
		_GameOverPanel.GetComponentInChildren<Tweener>().Hide();
	}
	/// <summary>
	/// Creates _WarningSignCount inactive copies of the prefab under _WarningSignPanel and keeps
	/// their UISprite components as the pool.
	/// </summary>
	protected void OnInitWarningSign()
	{
		GameObject _prefab = DodoGameManager.instance._GameParams._GUIParam._WarningSignPrefab;
		int _count = DodoGameManager.instance._GameParams._GUIParam._WarningSignCount;

		for (int _i = 0; _i < _count; ++_i)
		{
			GameObject _copy = Object.Instantiate(_prefab) as GameObject;
			_copy.transform.position = Vector3.zero;
			_copy.transform.parent = _WarningSignPanel.transform;
			_copy.SetActive(false);
			_WarningSignList.Add(_copy.GetComponent<UISprite>());
		}
	}

	public UISprite GetWarningSign()
	{
		// Round-robin: signs come out in creation order and wrap around; with 10 signs, the 11th
		// call returns the first one again.
		UISprite _result = _WarningSignList[_WarningSignNextIndex];
		_WarningSignNextIndex++;
		_WarningSignNextIndex %= _WarningSignList.Count;
		
		return _result;
	}
}
