using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

namespace Slot
{
	/// <summary>
	/// Snapshot of a symbol's transform, type and animation for Match. stateHash and triggerHash
	/// are filled by GetData, not by this constructor.
	/// </summary>
	public class SymbolData
	{
		internal Transform parent;
		internal Vector3 position;
		internal Quaternion rotation;
		internal Vector3 scale;
		internal string symbolType;
		internal Symbol.AnimationType animation;
		internal int stateHash;
		internal int triggerHash;
			
		public SymbolData(Symbol sym)
		{
			parent = sym.transform.parent;
			position = sym.transform.position;
			rotation = sym.transform.rotation;
			scale = sym.transform.localScale;
			symbolType = sym.SymbolType;
			animation = sym.Animation;
		}
	}

	/// <summary>
	/// A reel symbol: a front (sprite or animator) over a backing (sprite or animator), optionally
	/// hidden behind a unified symbol. Initialize must run before anything else.
	/// </summary>
	public class Symbol : MonoBehaviour
	{
		// Type to denote what animation is currently playing or
		// what one will be played with "Play Animations"
	    public enum AnimationType
		{
			IDLE,
			SPIN,
			HIT,
			PRE_EVAL,
			EVAL,
			ANTICIPATION
		};

	    #region Constants
	    private const int RENDER_QUEUE_ORDER = 3020;
		private const float Z_OFFSET_TALL = 0.01f;
		private const float Z_OFFSET_WIDE = 1f;
		/// <summary>
		/// Animator parameter names. The integer State receives (int)AnimationType, so the enum
		/// order must match the animator's state values. Trigger is fired on pre-eval.
		/// </summary>
		private const string STATE = "State";
		private const string TRIGGER = "Trigger";
		#endregion

        /// <summary>
        /// Materials handed back to Window whenever the front or an animator backing changes.
        /// </summary>
        public List<Material> _mats;
        
        public EventHandler EventPreEvalFinished;

		private SpriteRenderer _spriteHolder;
		private Animator _animHolder;
		private SpriteRenderer _spriteBacking;
		private Animator _animBacking;
		private System.Object _defaultBacking;
		private string _symbolType;
		private AnimationType _animation;
		private int _stateHash;
		private int _triggerHash;
		private Symbol _unifiedSymbol;

		#region Properties

		// Gets and sets the current position.
		public Vector3 Position
		{
			get
			{
				return transform.position;
			}

			set
			{
				transform.position = value;
			}
		}
		
		// Gets and sets the current animation.
		public AnimationType Animation
		{
			get { return _animation; }
			// Every set replays the state on the front, the backing and any reel backing, even
			// when the value is unchanged.
			set
			{
				_animation = value;
				if (_animHolder != null)
				{
					PlayAnimations(_animHolder);
				}

				if (_animBacking != null)
				{
					PlayAnimations(_animBacking);
				}

				if(this.ReelBacking != null)
					this.ReelBacking.PlayAnimations(_animation);
			}
		}

		/// <summary>
		/// Length in seconds of the last measured animator state. StopHighlight and
		/// DisableBackingAnim reset it to 0.
		/// </summary>
		public float Duration
		{
			get;
			private set;
		}
		
		internal Window Window
		{
			get;
			set;
		}
		internal HighlightObject Highlight
		{
			get;
			set;
		}

		internal Symbol UnifiedSymbol
		{
			get { return _unifiedSymbol; }
			// Setting null returns the old unified symbol's materials and object to Window and
			// shows this symbol's own front again. Any other value hides the front. Setting null
			// when already null still re-shows the front and drops any reel backing.
			set
			{
				if (value == null)
				{
					if (_unifiedSymbol != null)
					{
						_unifiedSymbol.ReelBacking = null;
						this.Window.ReturnMaterials(ref _unifiedSymbol._mats);
						this.Window.ReturnUnifiedSymbol(_unifiedSymbol.gameObject);
					}
					ToggleVisibleObjects(true);
				}
				else
				{
					ToggleVisibleObjects(false);
				}

				_unifiedSymbol = value;
			}
		}

		// Gets and sets the SymbolType which generates a call to
		// Window.SetSymbol which activates and deactivates
		// GameObject and Components based on this symbol's
		// State string.
		public string SymbolType
		{
			get { return _symbolType; }

			set
			{
				// Window.SetSymbol runs only on a real change, but the unified symbol is cleared
				// on every set.
				if (Window != null && _symbolType != value)
				{
					Window.SetSymbol(this, value);
				}

				_symbolType = value;
				UnifiedSymbol = null;
			}
		}

		// Current transition type's symbol type
		public string TransitionType { get; set; }
		
		// Used to specify height for symbol.
		public float Height { get; set; }

		// Used to specify width for symbol.
		public float Width { get; set; }

		public bool ForcePreEval { get; set; }
		
		public ReelBacking ReelBacking { get; set; }
		
		#endregion

		#region Functions
	    
		// Initialize subcomponents for Symbol
		public void Initialize(Window window)
		{
			Window = window;
		    // Children take the window's layer so the same cameras render them.
		    gameObject.layer = window.gameObject.layer;
			_spriteHolder = new GameObject("symbol_front").AddComponent<SpriteRenderer>();
			_spriteHolder.gameObject.layer = gameObject.layer;
			_spriteHolder.gameObject.transform.parent = transform;
			_spriteHolder.transform.localPosition = new Vector3(0f, 0f, 0f);
			_spriteHolder.transform.localScale = Vector3.one;

		    _spriteBacking = new GameObject("symbol_backing").AddComponent<SpriteRenderer>();
			_spriteBacking.gameObject.layer = gameObject.layer;
			_spriteBacking.transform.parent = transform;
			// The backing sits 1 unit further along z than the front.
			_spriteBacking.transform.localPosition = new Vector3(0f, 0f, 1f);
			_spriteBacking.transform.localScale = Vector3.one;

		    Duration = 0;
			TransitionType = string.Empty;

			_stateHash = Animator.StringToHash(STATE);
			_triggerHash = Animator.StringToHash(TRIGGER);

			ForcePreEval = false;
		}
		
		#region Highlight Methods
		/// <summary>
		/// Set a highlight on this symbol
		/// </summary>
		public void ShowHighlight(Color color)
		{
			Window.GetSymbolHighlight(this, color, false, null, true, 0);
		}

		/// <summary>
		/// Set a highlight on this symbol
		/// </summary>
		public void ShowHighlight(float[] timing, Color color, bool showParticles, bool playOnce, float delay)
		{
			Window.GetSymbolHighlight(this, color, showParticles, timing, playOnce, delay);
		}
		
		public void StopHighlight()
		{
			Window.RemoveHighlight(this);
			// Unity's overloaded equality makes a destroyed symbol compare equal to null, so
			// coroutines are stopped only on a live one.
			if (this != null)
			{
				StopAllCoroutines();
			}

			TransitionType = string.Empty;
			Duration = 0;
			ForcePreEval = false;
		}

		#endregion

		#region Backing Methods
		/// <summary>
		/// Sets default animator for backing
		/// </summary>
		/// <param name="anim"> animator to set backing to</param>
		public void SetDefaultBacking(Animator anim)
		{
			// Only the first backing becomes the default; later calls just set the current
			// backing.
			if (_defaultBacking == null)
			{
				_defaultBacking = anim;
			}

			SetBacking(anim);
		}

		/// <summary>
		/// Sets default image for backing
		/// </summary>
		/// <param name="sprite"> sprite to set backing to</param>
		public void SetDefaultBacking(Sprite sprite)
		{
			if (_defaultBacking == null)
			{
				_defaultBacking = sprite;
			}

			SetBacking(sprite);
		}

		/// <summary>
		/// Sets backing to the default backing - or resets the _animBacking to null
		/// </summary>
		public void SetDefaultBacking()
		{
			if (_defaultBacking != null)
			{
				if (_defaultBacking is Sprite)
				{
					SetBacking(_defaultBacking as Sprite);
				}
				else
				{
					Animator anim = _defaultBacking as Animator;
					// Reactivated because DisableBackingAnim may have deactivated it.
					anim.gameObject.SetActive(true);
					SetBacking(anim);
				}
			}
			else
			{
				DisableBackingAnim();
			}
		}
		#endregion
		/// <summary>
		/// Sets the animator for the front of the symbol
		/// </summary>
		/// <param name="anim"> animator to set front to</param>
		public void SetFront(Animator anim)
		{
			// The previous front animator and its materials go back to Window before the new one
			// is attached.
			Window.ReturnMaterials(ref _mats);
			Window.ReturnAnimation(_animHolder);
			_spriteHolder.sprite = null;
			_spriteHolder.enabled = true;

			_animHolder = anim;
		    _animHolder.gameObject.transform.parent = transform;
			_animHolder.transform.localPosition = new Vector3(0f, 0f, 0f);
			_animHolder.transform.localScale = Vector3.one;
			
			PlayAnimations(_animHolder);
		}

		/// <summary>
		///  Sets the image for the front of the symbol
		/// </summary>
		/// <param name="sprite"> sprite to set front to</param>
		public void SetFront(Sprite sprite)
		{
			Window.ReturnMaterials(ref _mats);
			Window.ReturnAnimation(_animHolder);
			_animHolder = null;
			_spriteHolder.sprite = sprite;
			_spriteHolder.enabled = true;

			var frontPosition = _spriteHolder.transform.localPosition;
			// Oversized sprites move toward negative z: 0.01 if taller than Height and 1 if wider
			// than Width. A sprite that is both ends at -1.01.
			frontPosition.z = 0;
			if (sprite.bounds.size.y > Height)
			{
				frontPosition.z -= Z_OFFSET_TALL;
			}
			if (sprite.bounds.size.x > Width)
			{
				frontPosition.z -= Z_OFFSET_WIDE;
			}
			_spriteHolder.transform.localPosition = frontPosition;
		}

		/// <summary>
		/// Set the Symbol bit to blank - either turns off the sprite render or removes the animator
		/// attached to it
		/// </summary>
		public void SetBlank()
		{
			Window.ReturnMaterials(ref _mats);
			Window.ReturnAnimation(_animHolder);
			_animHolder = null;
			_spriteHolder.sprite = null;
			_spriteHolder.enabled = false;
		}


		/// <summary>
		/// Sets the animator for the background of the symbol
		/// </summary>
		/// <param name="anim"> animator to set backing to</param>
		public void SetBacking(Animator anim)
		{
			Window.ReturnMaterials(ref _mats);
			Window.ReturnAnimation(_animBacking);
			_spriteBacking.sprite = null;

			_animBacking = anim;
		    _animBacking.gameObject.transform.parent = transform;
			_animBacking.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			PlayAnimations(_animBacking);
		}

		/// <summary>
		///  Sets the image for the background of the symbol
		/// </summary>
		/// <param name="sprite"> sprite to set back to</param>
		public void SetBacking(Sprite sprite)
		{
			// Any animator backing is dropped first.
			DisableBackingAnim();
			_spriteBacking.sprite = sprite;
		}

		public Animator GetAnimator()
		{
			Animator anim = null;
			
			if (_animHolder != null)
			{
				anim = _animHolder;	
			}

			return anim;
		}

		/// <summary>
		/// Get the identifier for the clump, if this symbol isn't part
		/// of a clump it will just return an empty string.
		/// </summary>
		public string ClumpId()
		{
			// Example: "A_2" gives "A_", with the underscore included. A type with no underscore,
			// or with one only at index 0, gives the empty string. _symbolType must not be null.
			int separatorIndex = _symbolType.IndexOf('_');

			if (separatorIndex > 0)
			{
				return SymbolType.Substring(0, separatorIndex+1);
			}

			return string.Empty;
		}

		/// <summary>
		/// Get the identifer for the clip visual for this symbol in its clump.
		/// if this symbol isn't part of a clump it'll return -1
		/// </summary>
		public int ClumpIndex()
		{
			// Example: "A_2" gives 2, while "A_x" or "A2" gives -1.
			int separatorIndex = _symbolType.IndexOf('_');

			if (separatorIndex > 0)
			{
				string clumpVisual = SymbolType.Substring(separatorIndex+1);
				int retVal = -1;
				if (int.TryParse(clumpVisual, out retVal))
				{
					return retVal;
				}
			}

			return -1;
		}

		#region Unified Methods
		public void BeginUnifiedTransition()
		{
			// _unifiedSymbol must be set before this, because the coroutine reads its Duration.
			StartCoroutine(UnifiedTransition());
		}

        #endregion

        // applies proxy data representing all of the symbol data
		public void Match(SymbolData data)
		{
			transform.parent = data.parent;
			transform.position = data.position;
			transform.rotation = data.rotation;
			transform.localScale = data.scale;
			// Hashes are copied before SymbolType and Animation so that PlayAnimations uses them.
			// Setting SymbolType also clears any unified symbol.
			_stateHash = data.stateHash;
			_triggerHash = data.triggerHash;
			SymbolType = data.symbolType;
			Animation = data.animation;
		}

        // gets proxy data representing all of the symbol data 
		public SymbolData GetData()
		{
			SymbolData data = new SymbolData(this);
			data.stateHash = _stateHash;
			data.triggerHash = _triggerHash;

			return data;
		}

		public void SetMaterials(List<Material> mats)
		{
			// A null list leaves the current materials in place.
			if (mats != null)
			{
				_mats = mats;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Plays the state corresponding with the current Animation in the animator
		/// </summary>
		/// <param name="animator">Animator to play the animation on</param>        
        private void PlayAnimations(Animator animator)
		{
			# region Pre-eval Logic
			if (animator != null)
			{
				animator.SetInteger(_stateHash, (int)_animation);

				// Animation is called in the beginning of pre-eval so that sub-components
				// like particles will get activate too
				if (_animation == AnimationType.PRE_EVAL)
				{
					animator.SetTrigger(_triggerHash);
					StartCoroutine(PreEvalDuration());
				}
				// If we're jumping into the eval we need to manually play the animations from the beginning in the event that the
				// symbols are activated/deactivated by a previous pre-eval animation.  Using a coroutine here
				// will cause the animations to play in a delayed manner, since coroutines don't get processed until after Update, so doing a forced Play instead
				else if (_animation == AnimationType.EVAL)
				{
					int hash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
					animator.Play(hash, 0, 0f);
					StartCoroutine(CheckAnimation(animator));
				}
			}
			#endregion
		}

		private IEnumerator CheckAnimation(Animator anim){
			// Waiting until the end of the frame lets the animator enter the restarted state
			// before its length is read.
			yield return new WaitForEndOfFrame();	
			if (_animHolder != null)
			{
				AnimatorStateInfo info = _animHolder.GetCurrentAnimatorStateInfo(0);
				Duration = info.length;

			}
		}
		
		// Coroutine for pre-eval transitions to pull down duration from animator
		// call "OnEventPreEvalFinished" when the duration is expires
		private IEnumerator PreEvalDuration()
		{
			yield return new WaitForEndOfFrame();
			// Nothing follows if the front has no animator. Otherwise it fires
			// EventPreEvalFinished after the state's length and, one frame end later, applies any
			// pending TransitionType.
			if (_animHolder != null)
			{
				AnimatorStateInfo info = _animHolder.GetCurrentAnimatorStateInfo(0);
				Duration = info.length;

				// WaitForSeconds uses scaled time, so Time.timeScale changes this wait.
				yield return new WaitForSeconds(Duration);
				OnEventPreEvalFinished();
				yield return new WaitForEndOfFrame();
				
				CheckForTransition();
			}
		}

		// Coroutine which handles the transition from a unified symbol
		// to a visual symbol (non-unified).  Obtains the duration from the
		// pre-eval of the unified symbol so it knows how long to wait before
		// switching
		private IEnumerator UnifiedTransition()
		{
			yield return null;
			// _unifiedSymbol.Duration is read only after one frame. If it is still 0, the switch
			// happens at once.
			yield return new WaitForSeconds(_unifiedSymbol.Duration);
			UnifiedSymbol = null;
			
			CheckForTransition();
		}
        
		// Disables the backing animator
		private void DisableBackingAnim()
		{
			Duration = 0f;

			// if it is already null then it's already disabled so just bail
			if (_animBacking == null)
			{
				return;
			}

			// Any animator but the default goes back to Window; the default is only deactivated, as
			// SetDefaultBacking takes it up again.
			if (!_animBacking.Equals(_defaultBacking))
			{
				Window.ReturnAnimation(_animBacking);
			}
			else
			{
				_animBacking.gameObject.SetActive(false);
			}
			_animBacking = null;
		}

		// Safe-call for event EventPreEvalFinished using try-catch statement
		private void OnEventPreEvalFinished()
		{
			if (EventPreEvalFinished != null)
			{
				// Handler exceptions are logged so the pre-eval coroutine still reaches
				// CheckForTransition.
				try
				{
					EventPreEvalFinished(this, null);
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}
			}
		}

		// Transitions symbols from pre-eval symbols to evaluation symbols
		private void CheckForTransition()
		{
			if (!string.IsNullOrEmpty(TransitionType))
			{
				// IDLE is applied to the current visuals before the type swap. TransitionType is
				// then cleared so this runs only once.
				Animation = AnimationType.IDLE;
				SymbolType = TransitionType;
				TransitionType = string.Empty;
			}
		}
		
		private void ToggleVisibleObjects(bool state)
		{
			// If we have a reel-backing then we're a sticky symbol, and need to
			// reactivate the reel-backing and reset back to IDLE
			if (ReelBacking != null && state)
			{
				ReelBacking.PlayAnimations(AnimationType.IDLE);
				ReelBacking = null;
			}
			
			if (_animHolder != null)
			{
				_animHolder.gameObject.SetActive(state);
			}
			if (_spriteHolder != null)
			{
				_spriteHolder.gameObject.SetActive(state);
			}
		}

		public void SetColor(Color color)
		{
			SetColor(_animHolder, color);
			SetColor(_animBacking, color);
			SetColor(_spriteHolder, color);
			SetColor(_spriteBacking, color);

			// The unified symbol's renderers are tinted as well.
			if (_unifiedSymbol != null)
			{
				SetColor(_unifiedSymbol._animHolder, color);
				SetColor(_unifiedSymbol._animBacking, color);
				SetColor(_unifiedSymbol._spriteHolder, color);
				SetColor(_unifiedSymbol._spriteBacking, color);
			}
		}
		
		private void SetColor(SpriteRenderer spriteRenderer, Color color)
		{
			if (spriteRenderer != null)
			{
				if (SlotData.usePaylineSystem)
				{
					// Because SetColor is being called after the animation has been set and
					// we reset the animation in the loop, this will be reset to 1.0.  So, in order
					// to retain the transparency set by the animation - which effects non-0-paylined
					// symbols - we have to reset any alpha changes that the animation did.  But -
					// it could be that the light prefab has changed sprite rendering and uses an alpha
					// of 1 in the animation, which would be bad.
					// Solution - only reset if the animation set it to non-1 alpha
					if (spriteRenderer.color.a != 1.0f)
					{
						// Example: a renderer alpha of 0.5 with a requested alpha of 1 keeps 0.5.
						// A renderer alpha of 1 takes the requested alpha.
						color.a = spriteRenderer.color.a;
					}
				}

				spriteRenderer.color = color;
			}
		}
		
		private void SetColor(Animator anim, Color color)
		{
			if (anim != null)
			{
				
				SpriteRenderer spriteRenderer = anim.gameObject.GetComponent<SpriteRenderer>();
				SetColor(spriteRenderer, color);

				// Includes inactive children, so hidden parts are tinted too.
				SpriteRenderer[] spriteRenderers = anim.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
				for (int i = 0; i < spriteRenderers.Length; i++)
				{
					SetColor(spriteRenderers[i], color);
				}
			}
		}
		
		#endregion
	}
}
