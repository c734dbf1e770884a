/*
 * Shows an integer as a row of digit meshes on child objects. Start creates MaxDigits children,
 * each with a MeshFilter and a MeshRenderer sharing Material, and flags a redraw. SetNumber stores
 * the value and flags a redraw too, and Update runs Set at most once per frame after Start has
 * made the children. Set gives each slot a mesh (the optional prefix first), places each child
 * along the chosen axis using the mesh bounds plus Spacing, and can shift the whole row so it is
 * centered.
 */
using UnityEngine;

public class MeshNumber : MonoBehaviour
{
    private enum ALIGNMENT
    {
        CENTER,
        LEFT
    }

    private enum AXIS
    {
        X,
        Y,
        Z
    }

    private enum STATE
    {
        LIMBO,
        READY
    }

    /// <summary>
    /// Entry i is the mesh for digit i, so all ten entries are expected to be filled.
    /// </summary>
    public Mesh[] Numbers = new Mesh[10];
    /// <summary>
    /// Number of child slots; digits past this count are not shown. For example, 345 with MaxDigits
    /// 2 shows "34", and a prefix takes one of the slots.
    /// </summary>
    public int MaxDigits = 1;
    public Vector3 Scale = Vector3.one;
    public Mesh Prefix;
    public float Spacing = 0.1f;
    public Vector3 MeshRotation = Vector3.zero;
    public Material Material;
    public bool ReverseDirection;

    [SerializeField]
    private ALIGNMENT _alignment;

    [SerializeField]
    private AXIS _translationAxis;

    private GameObject[] _digits;
    private MeshFilter[] _meshFilters;

    [SerializeField]
    private int _value;

    private STATE _state;
    /// <summary>
    /// Set by Start and by SetNumber, but Update only consumes it once in READY, so a value given
    /// before Start is drawn afterwards.
    /// </summary>
    private bool _set;

    private void Start()
    {
        _digits = new GameObject[MaxDigits];
        _meshFilters = new MeshFilter[MaxDigits];

        for (int i = 0; i < MaxDigits; i++)
        {
            _digits[i] = new GameObject("" + i);
            _digits[i].layer = gameObject.layer;
            _meshFilters[i] = _digits[i].AddComponent<MeshFilter>();
            MeshRenderer renderer = _digits[i].AddComponent<MeshRenderer>();
            renderer.sharedMaterial = Material;
            _digits[i].transform.position = transform.position;
            _digits[i].transform.rotation = transform.rotation;
            _digits[i].transform.localScale = Scale;
            _digits[i].transform.parent = gameObject.transform;
            // Applied last, so each child's world rotation is MeshRotation no matter how this
            // object is rotated.
            _digits[i].transform.rotation = Quaternion.Euler(MeshRotation);
        }
        _state = STATE.READY;

        _set = true;
    }

    public void SetNumber(int number)
    {
        _value = number;
        _set = true;
    }

    private void Set()
    {
        // Abs drops the sign, so -42 is drawn as "42".
        string digits = Mathf.Abs(_value).ToString();

        float dist = 0f;
        float delta = 0f;
        float width = 0f;

        // i walks the child slots and j walks the characters; when a prefix is used, j lags i by
        // one.
        for (int i = 0, j = 0; i < MaxDigits; i++)
        {
            if (j < digits.Length)
            {
                // digits always has at least one character, so a non-null Prefix is always placed
                // in slot 0.
                if (Prefix != null && i == 0) // assumes only 1st position is universal prefix
                {
                    _meshFilters[i].mesh = _meshFilters[i].sharedMesh = Prefix;
                }
                else
                {
                    // Subtracting '0' turns the character into its index 0..9 in Numbers.
                    _meshFilters[i].sharedMesh = Numbers[digits[j] - '0'];
                    j++;
                }

                // Resetting to the parent origin before translating stops repeated calls to Set
                // from piling up offsets.
                _digits[i].transform.localPosition = Vector3.zero;

                switch (_translationAxis)
                {
                    case AXIS.X:
                        _digits[i].transform.Translate(dist * Scale.x, 0f, 0f);
                        // delta is in unscaled mesh units; it is multiplied by Scale when the next
                        // slot is placed.
                        delta = _meshFilters[i].sharedMesh.bounds.size.x + Spacing;
                        break;
                    case AXIS.Y:
                        _digits[i].transform.Translate(0f, dist * Scale.y, 0f);
                        delta = _meshFilters[i].sharedMesh.bounds.size.y + Spacing;
                        break;
                    case AXIS.Z:
                        _digits[i].transform.Translate(0f, 0f, dist * Scale.z);
                        delta = _meshFilters[i].sharedMesh.bounds.size.z + Spacing;
                        break;
                }

                if (ReverseDirection)
                {
                    dist -= delta;
                }
                else
                {
                    dist += delta;
                }
                // width adds up every delta, including the last digit's own size and spacing.
                width += delta;
            }
            else
            {
                // Slots past the last character lose their mesh, so leftover digits from a longer
                // earlier value disappear.
                _meshFilters[i].sharedMesh = null;
            }
        }

        if (_alignment == ALIGNMENT.CENTER)
        {
            // Example: digits "12", each mesh 1 wide, Spacing 0.1, Scale.x 1. The origins sit at 0
            // and 1.1, width is 2.2 - 1.1 = 1.1, and mid is -0.55, so the origins end up at -0.55
            // and 0.55.
            width -= delta; // subtract last extra spacing added

            float mid = 0f;

            switch (_translationAxis)
            {
                case AXIS.X:
                    mid = (width / 2f) * Scale.x;
                    break;
                case AXIS.Y:
                    mid = (width / 2f) * Scale.y;
                    break;
                case AXIS.Z:
                    mid = (width / 2f) * Scale.z;
                    break;
            }

            // The shift goes opposite to the direction the row grew.
            if (!ReverseDirection)
            {
                mid = -mid;
            }

            for (int i = 0; i < MaxDigits; i++)
            {
                switch (_translationAxis)
                {
                    case AXIS.X:
                        _digits[i].transform.Translate(mid, 0f, 0f);
                        break;
                    case AXIS.Y:
                        _digits[i].transform.Translate(0f, mid, 0f);
                        break;
                    case AXIS.Z:
                        _digits[i].transform.Translate(0f, 0f, mid);
                        break;
                }
            }
        }
    }

    private void Update()
    {
        switch (_state)
        {
            case STATE.READY:
                // The flag is cleared before Set, so one request gives exactly one layout.
                if (_set)
                {
                    _set = false;
                    Set();
                }
                break;
        }
    }
}
