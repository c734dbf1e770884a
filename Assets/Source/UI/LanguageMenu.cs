/*
 * Drives a language selection menu as a per-frame state machine. Go moves it out of LIMBO, and one
 * INITIALIZING frame wires the buttons, raises OnReady and hides the UI. After that, Show toggles
 * between HIDDEN and SHOWING. Button presses and Escape only latch flags, which Update turns into
 * OnBack or OnLanguageSelected while SHOWING.
 */
using UnityEngine;
using System;

public class LanguageMenu : MonoBehaviour 
{
	[SerializeField]
	private PDTouch[] _buttons;
	[SerializeField]
	private GameObject _ui;
	
	enum BUTTONS
	{
		ENGLISH = 1,
		RUSSIAN,
		SPANISH,
		FRENCH,
		GERMAN,
		DUTCH,
		ITALIAN,
		CHINESE,
		PORTUGUESE
	}
	
	public enum VIEW
	{
		DEFAULT,
		NO_BACK_BUTTON,
	}
	
	//state
	enum STATE
	{
		LIMBO,
		INITIALIZING,
		SHOWING,
		HIDDEN
	}
	STATE _state;
	bool _go;
	bool _show;
	bool _hide;
	VIEW _view;
	
	public Action OnReady;
	public Action OnBack;
	public Action OnLanguageSelected;
	
	bool _back;
	bool _languageSelected;
		
	[SerializeField]
	PDTouch _backButton;

	/// <summary>
	/// Runs once, from the single INITIALIZING frame. Buttons without a LanguageID component stay
	/// unwired; for the rest, the touch's OnUp goes to LanguageID.OnButton, whose OnSelected comes
	/// back to OnButtonUp.
	/// </summary>
	void InitializeButtons()
	{
		if(_backButton != null)
			_backButton.OnUp += OnBackButton;
		
		for(int i = 0; i < _buttons.Length; ++i)
		{
			LanguageID btn = _buttons[i].GetComponent<LanguageID>();

			if(btn != null)
			{
				btn.OnSelected += OnButtonUp;
				_buttons[i].OnUp += btn.OnButton;
			}
		}
	}
	
	public void Go()
	{
		_go = true;
	}

	/// <summary>
	/// Stays false until the INITIALIZING frame has run, at least two Updates after Go.
	/// </summary>
	public bool IsReady()
	{
		return _state != STATE.LIMBO && _state != STATE.INITIALIZING;
	}
	
	public void ShowButtons(bool show)
	{
		if(_buttons == null || _buttons.Length <= 0)
			return;
		
		for(int i = 0; i < _buttons.Length; ++i)
		{
			_buttons[i].gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// Clears pending Go, Show and Hide requests on each visibility change; _back and
	/// _languageSelected are not cleared here.
	/// </summary>
	void ResetEvents()
	{
		_go = false;
		_show = false;
		_hide = false;
	}
	
	void Update()
	{
		switch(_state)
		{
		
		case STATE.LIMBO:
			if(_go)
			{
				_go = false;
				_state = STATE.INITIALIZING;
			}
			break;
		
		case STATE.INITIALIZING:
			InitializeButtons();
		
			// done
			if(OnReady != null) OnReady.Invoke();
		
			_ui.SetActive(false);
			_state = STATE.HIDDEN;
			break;
		
		case STATE.HIDDEN:
			if(_show)
			{
				ResetEvents();
				_ui.SetActive(true);
				_state = STATE.SHOWING;
			}
			break;
		
		case STATE.SHOWING:
			if(_hide)
			{
				ResetEvents();
				_ui.SetActive(false);
				_state = STATE.HIDDEN;
			}
			else
			{
				MenuShowingUpdate();
			}
		
			break;
		}
	}
	
	/// <summary>
	/// The back button's visibility changes at once, while showing or hiding waits for the next
	/// Update in the matching state.
	/// </summary>
	public void Show(bool show, VIEW view)
	{
		if(_backButton != null)
		{
			_backButton.gameObject.SetActive(view == VIEW.DEFAULT);
		}
	
		_view = view;
		if(show) _show = true;
		else _hide = true;
	}

	void MenuShowingUpdate()
	{
		// Back wins when both flags are set in one frame, and the language flag waits for the next
		// frame. Escape is ignored in the NO_BACK_BUTTON view.
		if(_back || (Input.GetKeyDown(KeyCode.Escape) && _view != VIEW.NO_BACK_BUTTON))
		{
			_back = false;
			if(OnBack != null) OnBack.Invoke();
		}
		else if(_languageSelected)
		{
			_languageSelected = false;
			if(OnLanguageSelected != null) OnLanguageSelected.Invoke();
		}
	}

	void OnBackButton()
	{
		_back = true;
	}
	
	/// <summary>
	/// Only the nine listed languages are applied; any other value, such as NONE, is ignored and
	/// raises nothing. Setting CurrentLanguage here already raises OnLanguageChanged, before
	/// OnLanguageSelected fires in a later Update.
	/// </summary>
	private void OnButtonUp(Ixrito.Language.Texts.LANGUAGE lang)
	{
		
		switch(lang)
		{
		case Ixrito.Language.Texts.LANGUAGE.DUTCH:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.DUTCH;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.ENGLISH:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.ENGLISH;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.FRENCH:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.FRENCH;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.GERMAN:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.GERMAN;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.ITALIAN:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.ITALIAN;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.RUSSIAN:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.RUSSIAN;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.SPANISH:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.SPANISH;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.CHINESE:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.CHINESE;
			_languageSelected = true;
			break;
		case Ixrito.Language.Texts.LANGUAGE.PORTUGUESE:
			Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.PORTUGUESE;
			_languageSelected = true;
			break;
		}
	}
}
