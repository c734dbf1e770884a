/*
 * Holds the localized strings, character sizes and font choices for the UI texts as jagged tables,
 * indexed first by TEXTS value and then by LANGUAGE value, so each row's entries follow the
 * LANGUAGE enum order. The current language is read lazily from PlayerPrefs, falling back to the
 * device language. Setting it stores the choice, sends an analytics event and raises
 * OnLanguageChanged so listeners such as MultiLanguageText refresh. Fonts come from an Inspector
 * array copied into a static table in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ixrito.Language
{
	public class Texts : MonoBehaviour 
	{			
	//ENUMS
		public enum LANGUAGE
		{
			NONE = -1,
			ENGLISH,
			RUSSIAN,
			SPANISH,
			FRENCH,
			GERMAN,
			DUTCH,
			ITALIAN,
			CHINESE,
			PORTUGUESE
		}
		
		/// <summary>
		/// Declared order sets the row position in _strings, _size and _font, so adding a value
		/// means adding a row at the same place in each.
		/// </summary>
		public enum TEXTS
		{
			NONE = -1,
			LOADING,
			TITLE,
			LANGUAGE,
			BACK,
			START,
			RESUME,
			RESTART,
			MAIN_MENU,
			GOOGLE_SIGN_IN,
			SIGN_IN,
			SIGN_OUT,
			NORMAL,
			HARD,
			DONT_CUT_THE_BONES,
			CLASSIC,
			SURGEON,
			SKIP,
			QUEST,
			LEVELS_INTRO,
			LEVEL_COMPLETE,
		}
		
	//CONST
		private const string LANGUAGE_KEY = "SW_LANG";
		/// <summary>
		/// PlayerPrefs flag set to 1 once a language has been chosen through CurrentLanguage.
		/// </summary>
		private const string LANGUAGE_SET_KEY = "SW_LANG_SET";
		
	//PUBLIC	
		public			Font[]					Fonts;
		
	//STATIC
		public static System.Action 			OnLanguageChanged;
		
	//READ-ONLY
		public static LANGUAGE 	SysLang
		{
			get
			{
				LANGUAGE lang = LANGUAGE.ENGLISH;
				switch(Application.systemLanguage)
				{
					case SystemLanguage.Dutch: 		lang = LANGUAGE.DUTCH; 		break;
					case SystemLanguage.French:		lang = LANGUAGE.FRENCH; 	break;
					case SystemLanguage.German:		lang = LANGUAGE.GERMAN; 	break;
					case SystemLanguage.Italian:	lang = LANGUAGE.ITALIAN; 	break;
					case SystemLanguage.Russian:	lang = LANGUAGE.RUSSIAN; 	break;
					case SystemLanguage.Spanish:	lang = LANGUAGE.SPANISH; 	break;
					case SystemLanguage.Chinese:	lang = LANGUAGE.CHINESE; 	break;
					case SystemLanguage.Portuguese:	lang = LANGUAGE.PORTUGUESE; break;
					default : 						lang = LANGUAGE.ENGLISH; 	break;
				}
				return lang;
			}
		}

		/// <summary>
		/// Awake runs before Start for objects loaded together, so the font table is filled before
		/// MultiLanguageText first calls GetFont.
		/// </summary>
		public void 		Awake()
		{
			LoadFonts();
		}
	
		/// <summary>
		/// Copies only once, so later Texts instances leave the static table as the first one set
		/// it.
		/// </summary>
		private void 		LoadFonts()
		{
			if(Fonts != null && _fonts == null)
			{
				int count = Fonts.Length;

				_fonts = new Font[count];
				
				for(int i = 0; i < count; ++i)
				{
					_fonts[i] = Fonts[i];
				}
			}

		}
			
		/// <summary>
		/// Example: RESTART in French reads _font[6][3], which is 1, so the second Inspector font
		/// is used. Returns defaultFont when no Texts instance has run Awake yet or when that slot
		/// holds no font.
		/// </summary>
		public static Font 	GetFont(TEXTS text, Font defaultFont)
		{
			Font font = null;
			
			if(_fonts != null)
			{
				font = _fonts[_font[(int)text][(int)CurrentLanguage]];
			}
			
			if(font == null)
			{
				font = defaultFont;
			}
			
			return font;
		}
	
		
		/// <summary>
		/// Loaded on first read from PlayerPrefs, defaulting to SysLang when nothing is stored,
		/// then cached in _currentLanguage.
		/// </summary>
		public static LANGUAGE CurrentLanguage
		{
			get
			{
				if(_currentLanguage == LANGUAGE.NONE)
				{
					_currentLanguage = (LANGUAGE)PlayerPrefs.GetInt(LANGUAGE_KEY, (int)SysLang);
				}
				
				return _currentLanguage;
			}
			set
			{
				// The first choice always goes through, even when it matches the current language;
				// after that, only a different language does anything.
				if(value != _currentLanguage || LanguageNeverSet)
				{
					if(LanguageNeverSet == true)
					{
						// The event name uses the cached field, which is still NONE if the getter
						// was never read, giving names such as LanguageFirstTime.NONE.FRENCH.
						string s = "LanguageFirstTime." + _currentLanguage.ToString() + "." + value.ToString();
						
						System.Collections.Generic.Dictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();
			            eventData.Add("firstTime", 1);

						UnityEngine.Analytics.Analytics.CustomEvent(s, eventData);

					}
					
					else
					{
						string s = "Language." + _currentLanguage.ToString() + "." + value.ToString();
												
						System.Collections.Generic.Dictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();
			            eventData.Add("firstTime", 0);

						UnityEngine.Analytics.Analytics.CustomEvent(s, eventData);
					}
					
					
					// Stored before OnLanguageChanged fires so listeners read the new value.
					_currentLanguage = value;
					PlayerPrefs.SetInt(LANGUAGE_KEY, (int)_currentLanguage);
					PlayerPrefs.SetInt(LANGUAGE_SET_KEY, 1);

					if(OnLanguageChanged != null) OnLanguageChanged.Invoke();
				}
			}
		}
		
		/// <summary>
		/// True until the setter has run once, read from the flag in PlayerPrefs.
		/// </summary>
		public static bool	LanguageNeverSet
		{
			get
			{
				return PlayerPrefs.GetInt(LANGUAGE_SET_KEY, 0) == 0;
			}
		}


	
	//PUBLIC FUNCTIONS
		public static string 	Get(TEXTS text)
		{
			return _strings[(int)text][(int)CurrentLanguage];
		}
		
		/// <summary>
		/// Character size for the TextMesh; for example, MAIN_MENU in Russian gives 0.05.
		/// </summary>
		public static float		GetSize(TEXTS text)
		{
			return _size[(int)text][(int)CurrentLanguage];
		}
		
		/// <summary>
		/// Vertical shift per language, used by MultiLanguageText; every entry is currently 0.
		/// </summary>
		public static float		GetOffsetY()
		{
			return _offsetY[(int)CurrentLanguage];
		}
		
	//TEXT CONTENT
		
		static string[][] _strings = 
		{
			//LOADING
			new string[]{
				"LOADING...", 
				"ЗАГРУЗКА", 
				"CARGANDO",
				"CHARGEMENT",
				"LADEN...",
				"LADEN...",
				"CARICAMENTO...",
				"加载",
				"CARREGANDO"
			},
			
			//TITLE
			new string[]{
				string.Empty, 
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
			},
			
			//LANGUAGE
			new string[]{
				"LANGUAGE", 
				"ЯЗЫК",
				"IDIOMA",
				"LANGUE",
				"SPRACHE",
				"TAAL",
				"LINGUA",
				"語言",
				"IDIOMA"
			},
			
			//BACK
			new string[]{
				"BACK", 
				"НАЗАД",
				"RETORNO",
				"RETOUR",
				"ZURÜCK",
				"TERUG",
				"INDIETRO",
				"背部",
				"COSTAS"
			},
			
			//START
			new string[]{
				"START", 
				"НАЧАТЬ",
				"COMIENZO",
				"DÉMARRER",
				"START",
				"START",
				"INIZIO",
				"開始",
				"INÍCIO"
			},
			
			//RESUME
			new string[]{
				"RESUME", 
				"ПРОДОЛЖАТЬ",
				"CONTINUAR",
				"CONTINUER",
				"FORTSETZEN",
				"DOORGAAN",
				"CONTINUARE",
				"繼續",
				"CONTINUAR"
			},
			
			//RESTART
			new string[]{
				"RESTART", 
				"ПЕРЕЗАПУСК",
				"REANUDAR",
				"REDÉMARRER",
				"NEU ANFANGEN",
				"HERSTARTEN",
				"RICOMINCIA",
				"重新開始",
				"RECOMEÇAR"
			},
			
			//MAIN_MENU
			new string[]{
				"MAIN MENU", 
				"ГЛАВНОЕ МЕНЮ",
				"MENÚ PRINCIPAL",
				"MENU PRINCIPAL",
				"HAUPTMENÜ",
				"HOOFDMENU",
				"MENU PRINCIPALE",
				"主菜單",
				"MENU PRINCIPAL"
			}, new string[]{
				"Sign in with Google",
				"Войти",
				"Iniciar sesión",
				"Connexion",
				"Anmelden",
				"Inloggen met Google",
				"Accedi",
				"登入",
				"Login"
			}, new string[]{
				"Sign in",
				"Войти",
				"Iniciar sesión",
				"Connexion",
				"Anmelden",
				"Inloggen",
				"Accedi",
				"登入",
				"Login"
			}, new string[]{
				"Sign out",
				"Выйти",
				"Cerrar sesión",
				"Déconnexion",
				"Abmelden",
				"Uitloggen",
				"Esci",
				"退出",
				"Sair"
			},
			
			//NORMAL
			new string[]{
				"NORMAL", 
				"СРЕДНИЙ",
				"NORMAL",
				"NORMAL",
				"NORMAL",
				"NORMAAL",
				"NORMALE",
				"普通",
				"NORMAL"
			}, 
			
			//HARD
			new string[]{
				"HARD", 
				"ТРУДНЫЙ",
				"DIFÍCIL",
				"DIFFICILE",
				"SCHWER",
				"MOEILIJK",
				"DIFFICILE",
				"難",
				"DIFÍCIL"
			}, 
			
			//DONT CUT THE BONES
			new string[]{
				"DON'T CUT THE BONES!!!", 
				"НЕ РЕЖУТ КОСТИ!!!",
				"NO CORTE LOS HUESOS!!!",
				"NE COUPEZ PAS LES OS!!!",
				"NICHT DIE KNOCHEN SCHNEIDEN!!!",
				"HAK GEEN BOTTEN!!!",
				"NON TAGLIARE LE OSSA!!!",
				"不要削減骨頭!!!",
				"NÃO CORTE OS OSSOS!!!"
			}, 
			
			//CLASSIC
			new string[]{
				"CLASSIC", 
				"КЛАССИЧЕСКИЙ",
				"CLÁSICO",
				"CLASSIQUE",
				"KLASSISCH",
				"CLASSIC",
				"CLASSICO",
				"經典",
				"CLÁSSICO"
			}, 
			
			//SURGEON
			new string[]{
				"SURGEON", 
				"ХИРУРГ",
				"CIRUJANO",
				"CHIRURGIEN",
				"CHIRURG",
				"CHIRURG",
				"CHIRURGO",
				"外科醫生",
				"CIRURGIÃO"
			}, 

			new string[]{
				"Skip", 
				"Пропускать",
				"Pasar",
				"Passer",
				"Überschlagen",
				"Overslaan",
				"Passare",
				"跳躍",
				"Pular"
			},

			new string[]{
				"QUEST", 
				"квест",
				"Misión",
				"Quête",
				"QUEST",
				"QUEST",
				"MISSIONE",
				"任務",
				"Missão"
			},
			
			//LEVEL DESCRIPTION
			new string[]{
				"SLICE  THESE  PARTS\n\nTO  COMPLETE  THE  LEVEL", 
				"СРЕЗАТЬ ЭТИ ЧАСТИ\n\n\n",
				"CORTAR ESTAS PARTES\n\n\n",
				"COUPER CES PIÈCES\n\n\n",
				"SCHNEIDE DIESE TEILE AB\n\n\n",
				"SNIJ  DEZE  STUKKEN\n\nOM  HET  LEVEL  TE  HALEN",
				"AFFETTARE  QUESTE  PARTI\n\n\n",
				"切這些部件\n\n\n",
				"CORTAR ESSAS PARTES\n\n\n"
			},
			
			//LEVEL COMPLETE
			new string[]{
				"LEVEL  COMPLETE!", 
				"УРОВЕНЬ ПРОЙДЕН!",
				"¡NIVEL COMPLETADO!",
				"NIVEAU TERMINÉ!",
				"LEVEL GESCHAFFT!",
				"LEVEL  GEHAALD!",
				"LIVELLO  COMPLETATO!",
				"等級完成！",
				"NÍVEL COMPLETO!"
			}


		};

		/// <summary>
		/// Static copy of the Inspector fonts filled by LoadFonts; it stays null until a Texts
		/// instance has run Awake.
		/// </summary>
		private static Font [] _fonts = null;
		
		/// <summary>
		/// Rows follow TEXTS order and columns follow LANGUAGE order, as in _strings.
		/// </summary>
		static float[][] _size = 
		{
			new float[]{0.2f, 	0.200f, 	0.2f, 	0.2f, 	0.200f, 	0.2f, 	0.2f, 	0.200f, 	0.200f},
			//TITLE
			new float[]{0.100f, 0.037f, 	0.070f, 0.060f, 0.080f,		0.080f, 0.058f, 0.075f, 0.070f},
			//LANGUAGE
			new float[]{0.110f,	0.110f,		0.11f, 	0.110f,	0.11f, 		0.110f, 0.110f, 0.110f, 0.110f}, 
			//BACK
			new float[]{0.090f,	0.070f,		0.09f, 	0.090f,	0.07f, 		0.090f, 0.090f, 0.070f, 0.090f}, 
			//START
			new float[]{0.11f,	0.11f,		0.11f, 	0.11f,	0.11f, 		0.11f, 0.11f, 0.11f, 0.11f}, 
			//RESUME
			new float[]{0.1f,	0.06f,		0.1f, 	0.1f,	0.09f, 		0.09f, 0.09f, 0.11f, 0.09f}, 
			//RESTART
			new float[]{0.1f,	0.06f,		0.11f, 	0.06f,	0.08f, 		0.09f, 0.09f, 0.11f, 0.06f}, 
			//MAIN_MENU
			new float[]{0.1f,	0.05f,		0.055f, 0.07f,	0.07f, 		0.09f, 0.06f, 0.11f, 0.07f},
			//GOOGLE_SIGN_IN
			new float[]{0.06f,	0.06f,		0.06f, 	0.06f,	0.06f, 		0.06f, 0.06f, 0.06f, 0.06f},
			//SIGN_IN
			new float[]{0.04f,	0.04f,		0.035f, 0.04f,	0.04f, 		0.04f, 	0.04f, 	0.04f, 	0.04f},
			//SIGN_OUT
			new float[]{0.1f,	0.1f,		0.1f, 	0.1f,	0.1f, 		0.08f, 	0.1f, 	0.1f, 	0.1f}, 
			//NORMAL
			new float[]{0.2f,	0.18f,		0.18f, 	0.2f,	0.2f, 		0.2f, 	0.2f, 	0.15f, 	0.18f}, 
			//HARD
			new float[]{0.2f,	0.18f,		0.18f, 	0.20f,	0.20f, 		0.20f, 	0.2f, 	0.2f, 	0.18f}, 
			//DONT_CUT_THE_BONES
			new float[]{0.15f,	0.15f,		0.15f,	0.15f,	0.13f, 		0.15f, 	0.15f, 	0.15f, 	0.14f}, 
			//CLASSIC
			new float[]{0.14f,	0.055f,		0.10f, 	0.10f,	0.10f, 		0.14f, 	0.12f, 	0.08f, 	0.09f}, 
			//SURGEON
			new float[]{0.14f,	0.08f,		0.08f, 	0.09f,	0.12f, 		0.14f, 	0.12f, 	0.08f, 	0.08f}, 
			//SKIP
			new float[]{0.04f,	0.04f,		0.040f, 	0.04f,	0.04f, 		0.04f, 	0.04f, 	0.04f, 	0.04f}, 
			//QUEST
			new float[]{0.14f, 	0.08f,		0.08f, 	0.090f,	0.12f, 		0.14f, 	0.100f, 	0.08f, 	0.08f}, 
			//LEVELS_INTRO
			new float[]{0.100f, 	0.08f,		0.08f, 	0.090f,	0.12f, 		0.100f, 	0.08f, 	0.08f, 	0.08f}, 
			//LEVEL_COMPLETE
			new float[]{0.150f, 	0.08f,		0.08f, 	0.090f,	0.12f, 		0.14f, 	0.08f, 	0.08f, 	0.08f} 

		};
		
		/// <summary>
		/// Each value is an index into Fonts, chosen per text and language; every row holds 1 for
		/// Russian and Chinese.
		/// </summary>
		static int[][] _font = 
		{
			//LOADING
			new int[]{0, 1, 0, 0, 0, 0, 0, 1, 0},
			//TITLE
			new int[]{0, 1, 0, 0, 0, 0, 0, 1, 0},
			//LANGUAGE
			new int[]{0, 1, 0, 0, 0, 0, 0, 1, 0}, 
			//BACK
			new int[]{0, 1, 0, 0, 1, 0, 0, 1, 0}, 
			//START
			new int[]{0, 1, 0, 0, 0, 0, 0, 1, 0}, 
			//RESUME
			new int[]{0, 1, 0, 0, 0, 0, 0, 1, 0}, 
			//RESTART
			new int[]{0, 1, 0, 1, 0, 0, 0, 1, 1}, 
			//MAIN_MENU
			new int[]{0, 1, 1, 0, 1, 0, 0, 1, 0},
			new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1}, //google
			//SIGN_IN
			new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1}, 
			//SIGN_OUT
			new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1}, 
			//NORMAL
			new int[]{0, 1, 1, 0, 0, 0, 0, 1, 1}, 
			//HARD
			new int[]{0, 1, 1, 0, 0, 0, 0, 1, 1}, 
			//DONT_CUT_THE_BONES
			new int[]{0, 1, 0, 0, 0, 0, 0, 1, 1}, 
			//CLASSIC
			new int[]{0, 1, 1, 0, 0, 0, 0, 1, 1}, 
			//SURGEON
			new int[]{0, 1, 1, 0, 0, 0, 0, 1, 1}, 
			//SKIP
			new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1}, 
			//QUEST
			new int[]{0, 1, 1, 1, 0, 0, 0, 1, 1}, 
			//LEVELS_INTRO
			new int[]{0, 1, 1, 1, 0, 0, 0, 1, 1}, 
			//LEVEL_COMPLETE
			new int[]{0, 1, 1, 1, 0, 0, 0, 1, 1},
		};
		
		/// <summary>
		/// One vertical offset per LANGUAGE value.
		/// </summary>
		static float[] _offsetY = {
			0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f
		};
	
	//VARS
		private static LANGUAGE _currentLanguage = LANGUAGE.NONE;
	}
}
