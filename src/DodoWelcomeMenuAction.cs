/*
 * Welcome screen that starts loading dodoLevel asynchronously on Start with scene activation held
 * back and shows the loading panel while a progress bar follows the load. When progress reaches
 * 0.9, where Unity stops while activation is held, it switches to the title panel. The button
 * press hands the pending operation to a newly created scene transition, and the FADE_OUT state
 * blocks repeat presses.
 */
using System;
using UnityEngine;
using TELVOVIO.Engine;

public class DodoWelcomeMenuAction : MonoBehaviour 
{
	public string dodoLevel = String.Empty;
	
	public GameObject titlePanel;
	public GameObject loadingPanel;	
	public GameObject sceneTransition;
	
	public UIProgressBar progressBar;
	
	private enum Pane
	{
		TITLE_PANE,
		LOADING_PANE,
		FADE_OUT
	}
	
	Pane currentPane;
	
	AsyncOperation _async;
	
	void Start()
	{
		LoadDodoScene1();
	}
	
	void Update() 
	{
		if (currentPane == Pane.LOADING_PANE)
		{
			UpdateProgressBar();
		}
	}	
	
	void ShowLoadingPane()
	{
		currentPane = Pane.LOADING_PANE;
		titlePanel.SetActive(false);
		loadingPanel.SetActive(true);
	}
	
	void ShowTitlePane()
	{
		currentPane = Pane.TITLE_PANE;
		loadingPanel.SetActive(false);
		titlePanel.SetActive(true);
	}
	
	void LoadDodoScene1()
	{
		// If the loader returns null, the loading pane is never shown and Update has nothing to
		// track.
		_async = SceneLoader.LoadSceneAsync(dodoLevel, null);
		if (_async != null)
		{
			_async.allowSceneActivation = false;
			ShowLoadingPane();
		}
	}
	
	
	void UpdateProgressBar()
	{
		if (_async == null) 
			return;
		
		if (progressBar != null) 
		{
			// Progress stops at 0.9 while activation is held, so dividing by 0.9 maps the bar onto
			// 0 to 1; a progress of 0.45 shows half.
			progressBar.value = _async.progress / 0.9f;
		}
		
		if (_async.progress == 0.9f) 
		{
			ShowTitlePane();
		}
	}
	
	void LaunchGame()
	{
		// A second press during the fade launches nothing more.
		if (currentPane == Pane.FADE_OUT)
			return;
		currentPane = Pane.FADE_OUT;
		
		SceneTransition transition = (Instantiate(sceneTransition) as GameObject).GetComponent<SceneTransition>();
		transition.Operation = _async;
	}
	
	public void ButtonPressed()
	{
		LaunchGame();
	}
}
