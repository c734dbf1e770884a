/*
 * Paints blood splats into a render texture shown on a tile's renderer. Hit positions arrive
 * through the collision component's OnHit event and wait in _hitQueue. Each ManualUpdate converts
 * them from world space into 0..1 tile coordinates and queues them as splat events. It then passes
 * up to eight of them to the splat material as zone rectangles and blits into _target. Darken and
 * Clear rewrite _target as a whole. Init must run after _target is assigned, because it binds that
 * texture to the renderer and clears it.
 */
namespace Ixrito.PixelBlood
{
	using System.Collections.Generic;
	using UnityEngine;

	public class BloodBlitter : MonoBehaviour
	{
		//-------------------------------------------------------------------------------
#region MEMB_VAR
		//---public--- 	//---private--- 
		[SerializeField] private Renderer _renderer;
		[SerializeField] public RenderTexture _target;
		[SerializeField] private Material _targetMaterial;
		[SerializeField] private RenderTexture _darkenTarget;

		[SerializeField]
		private Material _mat;
		[SerializeField] private Material _darkenMaterial;
		[SerializeField] private Texture _clearTexture;


		[SerializeField]
		private OnBloodCollision _collision;

		[SerializeField]
		private List<Vector3> _hitQueue = new List<Vector3>();
		
		[SerializeField]
		private Color _color = Color.green;

		private List<Vector2> _splatEvents = new List<Vector2>();

		private int[] _zoneID;
		private int _textureID;
		private int _colorID;
		
		private float _tileSize;
		private float _tileRadius;
		private Vector3 _localHit;
		private float _splatWidth;
		#endregion Member Variables
		//-------------------------------------------------------------------------------
		//---public--- 	//---protected--- 	//---private--- 
//-------------------------------------------------------------------------------
#region PUBLIC_FUNCTION

		
		public void Init(RenderTexture darkenTemp, int splatsPerLine)
		{
			// Width of one splat in texture coordinates: with splatsPerLine 128, each splat spans
			// 1/128 of the tile.
			_splatWidth = 1f / splatsPerLine;

			_renderer.material.SetTexture("_MainTex", _target);
			_targetMaterial = _renderer.material;
			_darkenTarget = darkenTemp;


			_zoneID = new int[8];
			for (int i = 0; i < _zoneID.Length; i++)
			{
				_zoneID[i] = Shader.PropertyToID("_Zone" + (i + 1));
			}


			_textureID = Shader.PropertyToID("_MainTex");
			_colorID = Shader.PropertyToID("_BloodColor");
			// The tile size comes from the renderer's X scale alone, so SplatWorld treats the tile
			// as square and centred on this transform.
			_tileSize = _renderer.transform.localScale.x;
			_tileRadius = _tileSize / 2;


			_collision.OnHit += HitHandler;


			Clear();
		}
		
		public void ManualUpdate()
		{
			int totalZones = _zoneID.Length;

			Vector4		zones = Vector4.zero;

			// Hits are consumed oldest first, and each becomes a splat event only if it lands
			// inside the tile.
			if (_hitQueue.Count > 0)
			{
				int count = _hitQueue.Count;
				for (int i = 0; i < count; i++)
				{
					Vector3 hit = _hitQueue[0];
					SplatWorld(hit.x, hit.y, hit.z);
					_hitQueue.RemoveAt(0);
				}
			}

			int totalEvents = _splatEvents.Count;

			if (totalEvents > 0)
			{
				int splatsLeft = totalEvents;

				// The material takes eight zones per pass, so at most eight splats are drawn per
				// call and the rest stay queued for later frames. The first zone always gets a
				// splat; once splats run out, the remaining zones are sent the last rectangle
				// again.
				for (int i = 0; i < totalZones; i++)
				{
					if (splatsLeft > 0)
					{
						splatsLeft--;
						Vector2 splat = _splatEvents[0];
						//calc fill based on material
						splat.y += _targetMaterial.mainTextureOffset.y;
						if (splat.y > 1)
						{
							splat.y -= 1;
						}
						else if (splat.y < 0)
						{
							splat.y += 1;
						}
						_splatEvents.RemoveAt(0);

						zones.x = splat.x;
						zones.y = splat.y;
						// The zone runs from the splat corner one splat width right and up, so it
						// can reach past 1.
						zones.z = splat.x + _splatWidth;
						zones.w = splat.y + _splatWidth;
					}

					_mat.SetVector(_zoneID[i], zones);
				}

				_mat.SetColor(_colorID, _color);
				// The blit has no source texture; the material alone draws the zones into _target.
				Graphics.Blit(null, _target, _mat);
			}
		}

		public void Darken()
		{
			_darkenMaterial.SetTexture(_textureID, _target);
			// The darken pass reads _target and writes the temp texture, and the result is then
			// copied back into _target.
			Graphics.Blit(_target, _darkenTarget, _darkenMaterial);
			Graphics.Blit(_darkenTarget, _target);
		}


		public void Clear()
		{
			Graphics.Blit(_clearTexture, _target);
		}


		public void AddRandomSplats()
		{
			float x = 0.5f;
			float y = 0.5f;

			int totalZones = 8;
			for (int i = 0; i < totalZones; i++)
			{
				x = Random.value;
				y = Random.value;
				_splatEvents.Add(new Vector2(x, y));
			}
		}

		public void Splat(float x, float y)
		{
			_splatEvents.Add(new Vector2(x, y));
		}
		
		/// <summary>
		/// Scatters eight hits within 0.1 world units of worldPos on each axis; SplatWorld drops
		/// any that fall outside the tile.
		/// </summary>
		public void AddRandomSplats(Vector3 worldPos)
		{
			float x = 0.5f;
			float y = 0.5f;
			float z;

			float offset = 0.1f;

			int totalZones = 8;
			for (int i = 0; i < totalZones; i++)
			{
				x = Random.Range(worldPos.x - offset, worldPos.x + offset);
				y = Random.Range(worldPos.y-offset, worldPos.y+offset);
				z = Random.Range(worldPos.z-offset, worldPos.z+offset);
				SplatWorld(x, y, z);
			}
		}
//-------------------------------------------------------------------------------
#endregion PUBLIC_FUNCTION
		//-------------------------------------------------------------------------------
//-------------------------------------------------------------------------------
#region PRIVATE_FUNCTION

		private void SplatWorld(float WorldX, float WorldY, float WorldZ)
		{
			_localHit = transform.InverseTransformPoint(WorldX, WorldY, WorldZ);
			// Maps local coordinates from -radius..radius to 0..1: with tile size 1, local x 0.25
			// gives (0.25 + 0.5) / 1 = 0.75.
			float x = (_localHit.x + _tileRadius) / _tileSize;
			float y = (_localHit.y + _tileRadius) / _tileSize;

			// Hits that land outside the tile are ignored.
			if (x < 0 || x > 1) return;
			if (y < 0 || y > 1) return;

			_splatEvents.Add(new Vector2(x, y));

		}

		/// <summary>
		/// Only queues the position; the conversion to tile coordinates waits for ManualUpdate.
		/// </summary>
		private void HitHandler(Vector3 pos)
		{
			_hitQueue.Add(pos);
		}



		//-------------------------
		// EDITOR 
		//-------
		[ContextMenu("GetRenderer")]
		private void GetRenderer()
		{
			_renderer = GetComponentInChildren<Renderer>();
		}
		[ContextMenu("DRAW")]
		private void DRAW()
		{
			AddRandomSplats();
		}
#endregion PRIVATE_FUNCTION
	}
}
