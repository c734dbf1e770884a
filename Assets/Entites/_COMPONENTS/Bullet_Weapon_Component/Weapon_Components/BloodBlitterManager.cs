/*
 * Creates one render texture per child blitter, plus a shared temp texture, and initialises each
 * blitter. It then drives them all every frame in array order and darkens every texture about once
 * per second.
 */
namespace Ixrito.PixelBlood
{
	using UnityEngine;

	public class BloodBlitterManager : MonoBehaviour
	{
		//-------------------------------------------------------------------------------
#region MEMB_VAR
		//---public--- 	//---private--- 
		public int Resolution = 128;

		private RenderTexture[] _textures;
		private RenderTexture _darkenTemp;

		[SerializeField]
		private BloodBlitter[] _blitters;

		private int _total = 64;
		private float _timeToDarken = 0;
		#endregion Member Variables
		//-------------------------------------------------------------------------------
		//---public--- 	//---protected--- 	//---private--- 
//-------------------------------------------------------------------------------
#region PRIVATE_FUNCTION

		[ContextMenu("Get Blitters")]
		private void GetBlitters()
		{
			_blitters = GetComponentsInChildren<BloodBlitter>();
		}

		private void Start()
		{
			// All blitters share one temp texture; their Darken calls run one after another, so no
			// two use it at the same time.
			_darkenTemp = new RenderTexture(Resolution, Resolution, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
			_darkenTemp.name = "DarkenTemp";
			_darkenTemp.filterMode = FilterMode.Point;
			_darkenTemp.autoGenerateMips = false;
			_darkenTemp.useMipMap = false;


			_total = _blitters.Length;
			_textures = new RenderTexture[_total];

			for (int i = 0; i < _total; i++)
			{
				_textures[i] = new RenderTexture(Resolution, Resolution, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
				_textures[i].name = "BlitTarget" + i.ToString("D3");
				_textures[i].filterMode = FilterMode.Point;
				_textures[i].autoGenerateMips = false;
				_textures[i].useMipMap = false;
				_textures[i].wrapMode = TextureWrapMode.Repeat;

				// The target must be set before Init, because Init binds it to the renderer and
				// clears it.
				_blitters[i]._target = _textures[i];
				
				// Resolution doubles as splats per line, so one splat covers one texel.
				_blitters[i].Init(_darkenTemp, Resolution);
			}
		}

		private void Update()
		{
			bool darken = false;
			// _timeToDarken starts at 0, so the first Update after load darkens, and later darkens
			// follow every second.
			if (Time.timeSinceLevelLoad > _timeToDarken)
			{
				_timeToDarken = Time.timeSinceLevelLoad + 1.0f;
				darken = true;
			}

			for (int i = 0; i < _total; i++)
			{
				_blitters[i].ManualUpdate();
				if (darken)
				{
					_blitters[i].Darken();
				}
			}
		}
#endregion PRIVATE_FUNCTION
	}
}
