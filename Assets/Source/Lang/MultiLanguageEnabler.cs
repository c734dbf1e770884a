/*
 * Shows or hides a set of objects depending on whether the current language is in a configured
 * list, rechecking whenever the language changes.
 */
using UnityEngine;

namespace Ixrito.Language
{
	public class MultiLanguageEnabler : MonoBehaviour 
	{
		[SerializeField]
		private GameObject[] 	_object;
		[SerializeField]
		private Texts.LANGUAGE[] 	_language;
		
	//PRIVATE FUNCTIONS
		private void 		Start()
		{
			Texts.OnLanguageChanged += UpdateObject;
			UpdateObject();
		}
		
		private void 		OnDestroy()
		{			
			Texts.OnLanguageChanged -= UpdateObject;
		}

	//PUBLIC FUNCTIONS
		public void	UpdateObject()
		{
			int count = _language.Length;
			bool isActive = false;

			Texts.LANGUAGE current = Texts.CurrentLanguage;

			// An empty language list leaves isActive false, so every object is hidden.
			for(int i = 0; i < count; ++i)
			{
				if(current == _language[i])
				{
					isActive = true;
				}
			}

			count = _object.Length;

			for(int i = 0; i < count; ++i)
			{
				_object[i].SetActive(isActive);
			}
		}
	} //MultiLanguageEnabler
}
