/*
 * Plays game sounds through a pool of AudioSources built in Start: MaxGroups groups of GroupSize
 * child objects. Each Sound entry ties an enum value to a clip, a loop flag and a group. The
 * static Play routes calls to the instance registered in Awake, and only while PDSound reports
 * sound on. PlaySound and On rely on the arrays built in Start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public enum SOUND {
		BACKGROUND = 0
	    ,CLICK	
		,ZOMBIE_MISS
		,GAME_OVER
		,GOLD_BONE_HIT
		,ANIMAL_HIT
		,LAUNCH
		,LIMB_HIT
		,POWER_PICKUP
		,SLICE
		,PERFECT
	}
    [System.Serializable]
    public class Sound {
		public SOUND Name;
        public AudioClip Clip;
		public bool Loop;
		public bool PlayOnStart;
		public int Group;
        public AudioSource CurrentSource;
   	}
    private AudioSource[][] _sourceGroup;
    private int[] _groupSourceIndex;
	public int MaxGroups = 10;
	public int GroupSize = 5;
   	public Sound[] Sounds;
   	
	static private int[] _SoundEnumToIndex;

	private static SoundManager _instance = null;

	void Awake() {
		_instance = this;
	}
	
	void OnDestroy() {
		_instance = null;
	}
	void Start () {

		_sourceGroup = new AudioSource[MaxGroups][];
		_groupSourceIndex = new int[MaxGroups];
		{
			for (int i = 0;i < MaxGroups;i++) {
				_groupSourceIndex[i] = 0;
				_sourceGroup[i] = new AudioSource[GroupSize];
				for (int j = 0;j < GroupSize;j++) {
					GameObject sourceObject = new GameObject("Group" + i + " - " + j);
					sourceObject.transform.parent = this.transform;
					_sourceGroup[i][j] = sourceObject.AddComponent<AudioSource>();
					_sourceGroup[i][j].playOnAwake = false;
				}
			}
		}

		// Maps each enum value to its index in Sounds, with -1 where no entry is set; a later
		// entry with the same Name replaces an earlier one.
		_SoundEnumToIndex = new int[System.Enum.GetValues(typeof(SOUND)).Length];
		for (int i = 0;i < _SoundEnumToIndex.Length;i++) {
			_SoundEnumToIndex[i] = -1;
		}



		for (int i = 0;i < Sounds.Length;i++) {
			_SoundEnumToIndex[(int)Sounds[i].Name] = i;
			if (Sounds[i].PlayOnStart) {
				Play(Sounds[i].Name);
			}
		}
		
	}
	public void PlaySound(SOUND sound) {


		AudioSource source = null;
		Sound s = Sounds[_SoundEnumToIndex[(int)sound]];
		// A looping sound is not restarted while its last source is still playing, but other
		// sounds always take a new source.
		if (!s.Loop || (s.CurrentSource == null) || !s.CurrentSource.isPlaying) {
			source = _sourceGroup[s.Group][_groupSourceIndex[s.Group]];
			// Sources are used round-robin within the group: with GroupSize 5, the sixth sound
			// reuses, and cuts off, the first source.
			_groupSourceIndex[s.Group]++;
			if (_groupSourceIndex[s.Group] >= GroupSize) {
				_groupSourceIndex[s.Group] = 0;
			}
			if (source != null) {
				source.clip = s.Clip;
				source.loop = s.Loop;
				source.Play();
				s.CurrentSource = source;
			}
		}
	}
	 // Update is called once per frame
	void Update () {
	}

	public void On(bool on) {
		for (int g = 0;g < MaxGroups;g++) {
			for (int s = 0;s < GroupSize;s++) {
				_sourceGroup[g][s].volume = on?1.0f:0.0f;
			}
		}
	}

	static public void Play(SOUND sound) {
		if (PDSound.IsSoundOn()) {
			if (_instance != null) {
				_instance.PlaySound(sound);
			}
		}
	}

	static public void SoundOn(bool on) {
		_instance.On(on);
	}

}
