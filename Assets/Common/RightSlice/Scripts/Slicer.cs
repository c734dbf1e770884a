/*
 * Tracks one pointer (a touch with the chosen finger id, or the left mouse button) as a swipe
 * trail and slices ISliceable objects the trail sweeps through. Initialize must run first: it
 * allocates the buffers, and Update does nothing until then. Each frame TheLoop records the
 * pointer as paired near and far world points in ring buffers. ScanTrail then casts across each
 * trail segment, and ScanLine slices the hit objects and raises OnSliced. SetTrail draws the
 * trail, and Decay ages the points out. A per-frame ignore list of 64 slots limits each recorded
 * object to one slice per frame.
 */
using UnityEngine;
using System.Collections;

namespace Ixrito.RightSlice
{
		public class Slicer: MonoBehaviour
		{
				public delegate void Sliced (ISliceable target, Vector3 start, Vector3 end);

				/// <summary>
				/// Raised once for each newly sliced object, after its Slice call, with the far
				/// endpoints of the segment that hit it.
				/// </summary>
				public event Sliced OnSliced;
				/// <summary>
				/// Index of the last filled slot in _ignoreList; -1 means empty, and ScanTrail
				/// resets it every frame.
				/// </summary>
				private int _ignoreListTail = -1;

				/// <summary>
				/// Only valid once a point has been recorded, because _head starts at -1.
				/// </summary>
				public void GetHeadPos (ref Vector3 pos)
				{
						pos = _farPoints [_head];
				}

				public bool IgnoreTimeScale = true;
				public float SampleTime = 0.01f;

        [SerializeField]
        [Tooltip("LayerMask: Select the layers that can be sliced")]
        LayerMask _layerMask = ~0;

				public float LifeTime = 0.1f;
				public int ScanLines = 10;

        /// <summary>
        /// Reused screen-space point: x and y are pixel coordinates, z is the depth passed to
        /// ScreenToWorldPoint.
        /// </summary>
        [SerializeField]
        private Vector3 _newPoint = Vector3.zero;

				/// <summary>
				/// Ring-buffer index of the newest point; it wraps modulo MaxLength.
				/// </summary>
				private int _head = -1;
				public int MaxLength = 20;
				/// <summary>
				/// Far depths at the bottom and top of the screen; when they differ, TheLoop
				/// interpolates the depth by screen y.
				/// </summary>
				public float FarSliceZ = 1f;
				public float FarSliceTopZ = 1f;
				public float NearSliceZ = .3f;
				public float Radius = .1f;
				public float LineScale = 1f;

				[SerializeField]
				private Camera _camera;
				RaycastHit[] _raycastBuffer;
				ISliceable[] _ignoreList;

				public int FingerId;
				public bool MouseInput = false;
				float _timeToSample ;

				[SerializeField]
				private LineRenderer _lineRenderer;
				public bool ShowDebugLines;

				/// <summary>
				/// _farPoints, _nearPoints and _lifeTime are parallel ring buffers of MaxLength
				/// entries, and _length counts the live points ending at _head.
				/// </summary>
				[SerializeField]
				private Vector3[] _farPoints;
				private Vector3[] _nearPoints;
				float[] _lifeTime;
				int _length;

				/// <summary>
				/// Set while no pointer is held, so the next recorded point starts a new stroke.
				/// </summary>
				bool _reset;
				/// <summary>
				/// Endpoints of the segment ScanTrail is scanning; ScanLine forwards them to Slice
				/// and OnSliced.
				/// </summary>
				Vector3 _directionStartFar, _directionEndFar, _directionStartNear, _directionEndNear;
				public bool Paused = false;
				Coroutine _instance;

				
				bool runningOnTouchDevice ;

				bool _initialized = false;

				/// <summary>
				/// MaxLength must be set before this call, since it sizes all three trail buffers.
				/// </summary>
				public void Initialize ()
				{
						if (_instance == null) {
								_farPoints = new Vector3[MaxLength];
								_nearPoints = new Vector3[MaxLength];
								_lifeTime = new float[MaxLength];

								for (int i =0; i < MaxLength; i++) {
										_farPoints [i] = Vector3.zero;
										_farPoints [i].z = FarSliceZ;
										_nearPoints [i] = Vector3.zero;
										_nearPoints [i].z = NearSliceZ;
										_lifeTime [i] = 0;
								}

								if (IgnoreTimeScale) {
										_timeToSample = Time.unscaledTime + SampleTime;
								} else {
										_timeToSample = Time.timeSinceLevelLoad + SampleTime;
								}

								// Touch is used when there is no mouse and touch is supported;
								// otherwise MouseInput chooses between mouse and touch.
								runningOnTouchDevice = !Input.mousePresent && Input.touchSupported;

								_raycastBuffer = new RaycastHit[64];
								_ignoreList = new ISliceable[64];

								for (int i =0; i < _raycastBuffer.Length; i++) {
									_raycastBuffer[i] = new RaycastHit();
								}
								_initialized = true;
						}
				}

				IEnumerator UpdateLoop ()
				{
						while (true) {
								TheLoop ();
								yield return null;
						}
				}

				/// <summary>
				/// Skips all tracking until Initialize has allocated the buffers.
				/// </summary>
				public void Update ()
				{
						if (_initialized) {
								TheLoop ();
						}
				}
			  
        private void TheLoop ()
        {
            // Stays true unless the tracked pointer is held, including while Paused, which ends
            // the stroke.
            bool hitInput = false;
            bool touchEnding = true;
            float xValue = 0;
            float yValue = 0;
            float time;

            if (!Paused) {

                if (!runningOnTouchDevice && MouseInput) {
                    if (Input.GetMouseButton (0)) {
                        touchEnding = false;
                    }
                } else if (Input.touchCount > 0) {
                    // Stops at the first touch whose fingerId matches FingerId; other fingers are
                    // ignored.
                    for (int i = 0; i < Input.touchCount && touchEnding != false; i++) {
                        Touch touch = Input.GetTouch (i);
                        if (touch.fingerId == FingerId) {
                            touchEnding = false;
                            xValue = Input.GetTouch (i).position.x;
                            yValue = Input.GetTouch (i).position.y;
                            hitInput = true;
                        }
                    }
                } 

                if (IgnoreTimeScale) {
                    time = Time.unscaledTime;
                } else {
                    time = Time.timeSinceLevelLoad;
                }

                if (!runningOnTouchDevice && MouseInput) {
                    if (!touchEnding) {
                        xValue = Input.mousePosition.x;
                        yValue = Input.mousePosition.y;
                        hitInput = true;
                    }
                }

                _timeToSample = time + SampleTime;
            }

            // With the pointer released no point is added, but the existing trail is still
            // scanned, drawn and decayed below.
            if (touchEnding) {
                _reset = true;
                StopSliceSound ();
            } else if (hitInput) {
                _newPoint.x = xValue;
                _newPoint.y = yValue;

                // Example: FarSliceZ 1, FarSliceTopZ 3, screen height 1000 and y 500 give a depth
                // of 1 + 500 * 2 / 1000 = 2.
                if (FarSliceZ == FarSliceTopZ) {
                    _newPoint.z = FarSliceZ;
                } else {
                    _newPoint.z = yValue * (FarSliceTopZ - FarSliceZ) / Screen.height;
                    _newPoint.z += FarSliceZ;
                }

                Vector3 v = _camera.ScreenToWorldPoint (_newPoint);
                // A new slot is taken only when the trail is empty or the pointer moved more than
                // 0.01 world units; otherwise the newest slot is overwritten. With MaxLength 20, a
                // _head of 19 wraps to 0.
                if (_length <= 0 || Vector3.Distance (_farPoints [_head], v) > .01f) {
                    if (_head < MaxLength - 1) {
                        _head++;
                    } else {
                        _head = 0;
                    }
                    _length++;
                }

                _farPoints [_head].x = v.x;
                _farPoints [_head].y = v.y;
                _farPoints [_head].z = v.z;

                // Same screen x and y at NearSliceZ, so each slot holds a near-to-far line under
                // the pointer.
                _newPoint.z = NearSliceZ;
                v = _camera.ScreenToWorldPoint (_newPoint);

                _nearPoints [_head].x = v.x;
                _nearPoints [_head].y = v.y;
                _nearPoints [_head].z = v.z;

                // Refreshing the lifetime keeps a held, unmoving pointer's point alive.
                _lifeTime [_head] = LifeTime;

                // First point of a stroke: the length drops to 1, cutting off the points left from
                // the previous stroke.
                if (_reset) {
                    PlaySliceSound ();
                    _reset = false;
                    _length = 1;
                }
            }

            // Caps the live trail at half the buffer; with MaxLength 20 at most 10 points are
            // scanned and drawn.
            if (_length > MaxLength / 2) {
                _length = MaxLength / 2;
            }

            ScanTrail ();
            SetTrail ();

            Decay ();

        }

        protected virtual void PlaySliceSound ()
        {
        }

        protected virtual void PlayHitSound ()
        {
        }

        protected virtual void StopSliceSound ()
        {
        }

        /// <summary>
        /// Ages the live points from oldest to newest and removes everything from the oldest up to
        /// the newest expired point. Example: MaxLength 20, _head 2, _length 5 visits slots 18, 19,
        /// 0, 1, 2; if slot 19 expires, _length becomes 3.
        /// </summary>
        void Decay ()
        {
            float dt;
            int i, shrink = 0, j;

            if (IgnoreTimeScale) {
                dt = Time.unscaledDeltaTime;
            } else {
                dt = Time.deltaTime;
            }

            // Clamps the step to 0.1 seconds, so a long or negative frame time removes at most
            // that much life.
            if (dt > .1f || dt < 0f) {
                dt = .1f;
            }

            j = _head - _length + 1;
            if (j < 0) {
                j += MaxLength;
            }
            for (i = 0; i < _length; i++) {
                if (j >= MaxLength) {
                    j = 0;
                }

                _lifeTime [j] -= dt;
                if (_lifeTime [j] <= 0f) {
                    shrink = i + 1;
                }
                j++;
            }

            _length -= shrink;
            if (_length < 0) {
                _length = 0;
            }

        }

        /// <summary>
        /// For each pair of consecutive live points, casts near to far at the older point. It then
        /// casts ScanLines rays from the older near point to the newer near point, stepping both
        /// ends in z toward their far depths. On the last segment it also casts near to far at the
        /// newest point. With fewer than two live points nothing is cast.
        /// </summary>
        void ScanTrail ()
        {
            Vector3 a, b, c, d;
            float topZ, bottomZ;
            Vector3 ba, bb;

            int i = _head;
            // Clearing the list here limits each recorded object to one slice per frame.
            _ignoreListTail = -1;

            if (_length > 0) {
                i -= _length - 1;
            }
            if (i < 0) {
                i += MaxLength;
            }

            for (int j = 0; j < _length - 1 ; j++) {
                a = _farPoints [i];
                ba = _nearPoints [i];
                i++;

                if (i >= MaxLength) {
                    i = 0;
                }

                b = _farPoints [i];
                bb = _nearPoints [i];

                _directionStartFar = a;
                _directionEndFar = b;
                _directionStartNear = ba;
                _directionEndNear = bb;

                bool hitSomething = false;
                if (ScanLine (ref ba, ref a, false)) {
                    hitSomething = true;
                }

                c = ba;
                d = bb;

                // Example: a far z of 1 and a near z of 0.3 with ScanLines 10 give a step of 0.07,
                // so that end of the rays runs from z 0.3 to 0.93.
                bottomZ = (a.z - ba.z) / ScanLines;
                topZ = (b.z - bb.z) / ScanLines;

                for (int k = 0; k < ScanLines; k++) {
                    if (ScanLine (ref c, ref d, false)) {
                        hitSomething = true;
                    }
                    d.z += topZ;
                    c.z += bottomZ;
                }
                if (j == _length - 2) {
                    if (ScanLine (ref bb, ref b, false)) {
                        hitSomething = true;
                    }
                }

                if (hitSomething) {
                    PlayHitSound ();
                }
                		
            }
        }

        /// <summary>
        /// Linear search of this frame's entries; == on the interface compares references, and null
        /// is never reported as listed.
        /// </summary>
        bool InIgnoreList (ISliceable obj)
        {
            bool inList = false;

            if (obj != null) {
                int count = _ignoreListTail + 1;

                if (count > 0) {
                    for (var i = 0; i < count && !inList; ++i) {
                        if (_ignoreList [i] == obj) {
                            inList = true;
                        }
                    }
                }
            }

            return inList;
        }

        /// <summary>
        /// Bubble sorts the first totalHits hits by the distance from start to each hit object's
        /// transform position, not the hit point. Passes repeat until none of them swaps.
        /// </summary>
        void Sort (ref Vector3 start, ref RaycastHit[] hits, int totalHits)
        {
            bool swapped = true;

            while (swapped) {
                swapped = false;

                RaycastHit t1 = hits [0];

                for (int i = 0; i < totalHits - 1; ++i) {
                    RaycastHit t2 = hits [i + 1];

                    var a = t1.transform;
                    var b = t2.transform;

                    var aDist = Vector3.Distance (start, a.position);

                    var bDist = Vector3.Distance (start, b.position);

                    if (bDist < aDist) {
                        swapped = true;
                        hits [i] = t2;
                        hits [i + 1] = t1;
                    } else {
                        t1 = t2;
                    }
                }
            }
        }

        /// <summary>
        /// Slices every ISliceable hit along the cast that is not yet ignored this frame. Slice
        /// receives the segment fields last stored by ScanTrail, not start and end. Returns true if
        /// at least one object was newly sliced.
        /// </summary>
        protected bool ScanLine (ref Vector3 start, ref Vector3 end, bool capsule, float radius = 0.0f)
        {
            int hitCount = 0;
            bool sliceMade = false;

            if (capsule) {
                if (ShowDebugLines) {
                    Debug.DrawLine (start, end);
                    Debug.DrawLine (start + new Vector3 (radius, 0, 0), end + new Vector3 (radius, 0, 0));
                    Debug.DrawLine (start + new Vector3 (0, radius, 0), end + new Vector3 (0, radius, 0));
                    Debug.DrawLine (start + new Vector3 (0, 0, radius), end + new Vector3 (0, 0, radius));
                }

                hitCount = Physics.SphereCastNonAlloc (
                    start, 
                    radius, 
                    (end - start).normalized,
                    _raycastBuffer, 
                    Vector3.Distance (start, end),
                    (int)_layerMask
                );
            } else {
                if (ShowDebugLines) {
                    Debug.DrawLine (start, end);
                }

                hitCount = Physics.RaycastNonAlloc (
                    start, 
                    (end - start), 
                    _raycastBuffer, 
                    Vector3.Distance (start, end),
                    (int)_layerMask
                );
            }

            if (hitCount > 0) {
                Sort (ref start, ref _raycastBuffer, hitCount);

                for (var i = 0; i < hitCount; ++i) {
                    // Only the collider's own GameObject is searched for the component.
                    var sliceable = _raycastBuffer [i].collider.gameObject.GetComponent<ISliceable> ();
                    if (sliceable != null) {
                        if (!InIgnoreList (sliceable)) {
                            // When the list is full the object is still sliced but not recorded,
                            // so later casts in the same frame can slice it again.
                            if (_ignoreListTail < _ignoreList.Length - 1) {
                                _ignoreListTail++;
                                _ignoreList [_ignoreListTail] = sliceable;
                            }

                            sliceable.Slice (
                                _directionStartNear, 
                                _directionEndNear, 
                                _directionStartFar,
                                _directionEndFar
                            );

                            if (OnSliced != null) {
                                OnSliced (sliceable, _directionStartFar, _directionEndFar);
                            }

                            sliceMade = true;
                        }
                    }
                }
            }

            return sliceMade;
        }

        /// <summary>
        /// Writes MaxLength/2 positions, newest near point first. Positions beyond _length repeat
        /// the oldest live point, or slot 0 when the trail is empty. The renderer must hold at
        /// least that many positions.
        /// </summary>
        void SetTrail ()
        {
            int i, j;

            i = 0;
            j = 0;

            if (_head >= 0 && _lineRenderer != null) {
                // Tapers from the Radius diameter scaled by LineScale down to 0.005.
                _lineRenderer.startWidth = Radius * 2f * LineScale;
                _lineRenderer.endWidth = .005f;

                for (int k = MaxLength / 2; i < k; i++) {
                    if (i >= _length) {
                        while (true) {

                            if (i >= k) {
                                break;
                            }

                            _lineRenderer.SetPosition (i, _nearPoints [j]);
                            ++i;
                        }
                        break;
                    }

                    j = _head - i;

                    if (j < 0) {
                        j += MaxLength;
                    }

                    _lineRenderer.SetPosition (i, _nearPoints [j]);
                }
            }
        }
    }
}
