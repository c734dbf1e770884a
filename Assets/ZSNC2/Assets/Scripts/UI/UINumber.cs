/*
 * Draws an integer as a row of sprite digits. Start creates MaxDigits child objects with
 * SpriteRenderers. SetNumber stores the value and flags a redraw, which the next Update in READY
 * carries out. Set fills each slot with the prefix, which only slot 0 can hold, or with the next
 * digit. Each sprite is placed at the running width and unused slots are hidden. CENTER alignment
 * then shifts every slot left by half of the total width minus the last character's width.
 */
using UnityEngine;

public class UINumber : MonoBehaviour
{
	public Sprite Prefix;
	public Sprite[] Numbers = new Sprite[10];
	
	public int MaxDigits = 1;
	public Vector3 Scale = Vector3.one;
	public enum ALIGNMENT { CENTER, LEFT };
	[SerializeField] private ALIGNMENT _alignment;
	private GameObject[] _digits;
	private SpriteRenderer[] _sprites;
		
	[SerializeField] private int _value;
	private enum STATE { LIMBO, READY };
	private STATE _state;
	private bool _set;

	void Start ()
	{
		_digits = new GameObject[MaxDigits];
		_sprites = new SpriteRenderer[MaxDigits];
		for (int i=0;i<MaxDigits;++i) {
			_digits[i] = new GameObject(string.Empty+i);
			_digits[i].layer = gameObject.layer;
			_sprites[i] = _digits[i].AddComponent<SpriteRenderer>();
			_digits[i].transform.position = transform.position;
			_digits[i].transform.rotation = transform.rotation;
			_digits[i].transform.localScale = Scale;
			_digits[i].transform.parent = gameObject.transform;
		}
		_state = STATE.READY;
		// Forces a first draw of the serialized _value, even when SetNumber was called before
		// Start.
		_set = true;
	}

	void Update ()
	{
		switch(_state)
		{
		case STATE.LIMBO:
			break;
		case STATE.READY:
			if (_set) {
				_set = false;
				Set();
			}
			break;
		}
	}	
	
	public void SetNumber(int number)
	{
		_value = number;
		_set = true;
	}
	
	private void Set()
	{
		string number = _value.ToString();
		
		float width = 0;
		float charSize = 0;
		
		int i=0;
		
		int digit=0;
				
		for (; i<MaxDigits; ++i) {
			if (digit < number.Length) {
				// A prefix takes slot 0, so with 3 slots the number 123 shows the prefix, 1 and 2.
				if ((Prefix != null) && (i == 0)) {
					_sprites[i].sprite = Prefix;
				} else {
					// Subtracting '0' turns a digit character into its sprite index, so '7'
					// selects Numbers[7].
					_sprites[i].sprite = Numbers[number[digit]-'0'];
					digit++;
				}
				_digits[i].transform.localPosition = Vector3.zero;
				_digits[i].transform.Translate(width*Scale.x, 0, 0);
				charSize = _sprites[i].sprite.bounds.size.x;
				width += charSize;
			} else {
				_sprites[i].sprite = null;
			}
		}
		
		if (_alignment == ALIGNMENT.CENTER) {
			for (i=0; i<MaxDigits; ++i) {
				// With two glyphs each 1 unit wide, width is 2 and charSize is 1, so each slot
				// moves 0.5 units times Scale.x to the left.
				_digits[i].transform.Translate(-((width-charSize)/2.0f) * Scale.x, 0, 0);
			}
		}
	}
}
