/*
 * Fills TextMesh components with the font, size and string Texts gives for one text key in the
 * current language, and reapplies them on each language change.
 */
using UnityEngine;

namespace Ixrito.Language
{
	public class MultiLanguageText : MonoBehaviour 
	{
		[SerializeField]
		private Texts.TEXTS 	_content;
		[SerializeField]
		private TextMesh[]		_text;
		[SerializeField]
		private MeshRenderer[]	_renderer;
	
	//PRIVATE FUNCTIONS
		private void 		Start()
		{
			Texts.OnLanguageChanged += SetText;
			SetText();
		}
		
		private void		OnDestroy()
		{
			Texts.OnLanguageChanged -= SetText;
		}

	//PUBLIC FUNCTIONS
	public void		SetText(Texts.TEXTS text)
		{
			_content = text;
			SetText();
		}
	
		[ContextMenu("SET TEXT")]
		private void	SetText()
		{
			for(int i = 0; i < _text.Length; ++i)
			{			
			_text[i].font 			= Texts.GetFont(_content, _text[i].font);
			_text[i].characterSize 	= Texts.GetSize(_content);
			_text[i].text 			= Texts.Get(_content);
			
			// _renderer is read with the same index as _text, so when it has entries it needs one
			// per text mesh.
			if(_renderer != null && _renderer.Length > 0)
			{
				_renderer[i].material = _text[i].font.material;
			}

			}

			// The move is added on every call rather than set.
			transform.Translate(0.0f, Texts.GetOffsetY(), 0.0f, Space.World);
		}
		
	}//MultiLanguageText
}
