/*
 * Drives a set of reels through a spin, keeping the shared state in _spinState,
 * _currentSpinTrackingInfo and _infiniteSpinTime. SetCMSData must supply the reels and curves
 * before any other call. StartSpinning starts every reel from STOPPED or ADJUST_SYMBOLS, and
 * SpinTo then splices in the target stops. UpdateSpinEvents, called repeatedly, moves the reels
 * and switches to infinite spinning once the earliest reel deadline passes. When every reel
 * reports finished, it raises SpinComplete, unless the reels were only settling symbols, and
 * returns to STOPPED.
 */
using System;

using UnityEngine;

namespace Slot
{
	public class SpinManager
	{
		// constants
		public enum SpinType
		{
			/// <summary>
			/// CurrentCurve casts these values to index the first dimension of _spinCurves, so
			/// reordering members changes which curve row each type uses.
			/// </summary>
			NORMAL,
			ACCELERATED,
			FREE_SPIN,
			
			QUICK_STOP,
			
			CURRENT // behaves a normal spin, will use the last spin type if possible.
		};		
		
		public enum SpinState 
		{
			/// <summary>
			/// Set by SetStartingReelStopPosition; UpdateSpinEvents still moves reels in this state
			/// but does not raise SpinComplete when they settle.
			/// </summary>
			ADJUST_SYMBOLS=0,
			STOPPED,
			STARTED,
			SPINNING_TO_RESULT,
			QUICK_STOP,
			INFINITE_SPINNING		
		};
	
		#region internal classes
		private struct SpinTrackingInfo
		{
			public SpinType type;
			public int[] reelStops;
			public bool[] anticipationSpins;
		}
		#endregion

        public event EventHandler   SpinComplete;

		private DateTime            _spinStartTime;
		/// <summary>
		/// Deadline compared with DateTime.UtcNow.Ticks; both Int64.MaxValue and 0 disarm it,
		/// because the check needs a value above 0 that has been reached.
		/// </summary>
		private long                _infiniteSpinTime;
		/// <summary>
		/// True only when infinite spinning began from the deadline in UpdateSpinEvents; SpinTo
		/// leaves INFINITE_SPINNING only in that case.
		/// </summary>
		private bool                _autoInfiniteSpin;

		protected Reel[] _reels;

		protected SpinState _spinState;

		private SpinTrackingInfo _currentSpinTrackingInfo;
		/// <summary>
		/// Indexed as [spin type, reel index].
		/// </summary>
		private SpinCurve[,] _spinCurves;
	
		#region property accessors
		public SpinState SpinningState { get { return _spinState; } }
		#endregion
	
		#region ctor
		public SpinManager()
		{
			_spinState = SpinState.STOPPED;		
		}
		#endregion
	
		public void StartSpinning( SpinType spinType )
		{			
			// CURRENT keeps the last spin type.
			if ( spinType != SpinType.CURRENT )
			{
				_currentSpinTrackingInfo.type           = spinType;
			}
			// Stops from a previous spin are dropped even when the start is rejected below.
			_currentSpinTrackingInfo.reelStops          = null;
			_currentSpinTrackingInfo.anticipationSpins  = null;
			if ( _spinState == SpinState.STOPPED || _spinState == SpinState.ADJUST_SYMBOLS )
			{
				_spinStartTime = DateTime.UtcNow;
				_infiniteSpinTime = Int64.MaxValue;
				for ( int i = 0; i < _reels.Length; i++ )
				{
					// Each reel returns its own deadline and the earliest wins, e.g. returns of
					// 1000 and 800 arm 800.
					_infiniteSpinTime = Math.Min( _infiniteSpinTime, _reels[i].StartSpin( CurrentCurve( _currentSpinTrackingInfo.type, i ), _spinStartTime ) );
				}
				_spinState = SpinState.STARTED;
			}
			else
			{
				Debug.LogError( "Don't start a spin when unless the reels are stopped" );
			}
		}

		public void Pause( bool enable )
		{
			// One timestamp for all reels keeps their paused durations equal.
			DateTime now = DateTime.UtcNow;
			if ( enable )
			{
				if ( ( _spinState != SpinState.ADJUST_SYMBOLS ) && ( _spinState != SpinState.STOPPED ) )
				{
					for ( int i = 0; i < _reels.Length; i++ )
					{
						_reels[i].Pause( now, true );
					}
				}
			}
			else
			{
				// Resume goes to every reel whatever the state, so a pause taken mid-spin is
				// released even if the spin has since stopped.
				for ( int i = 0; i < _reels.Length; i++ )
				{
					_reels[i].Pause( now, false );
				}
			}
		}
		
		public void SpinTo( SpinType spinType, int[] reelStops, bool[] anticipationSpins )
		{
			// Disarms the infinite-spin deadline first, even if the call is rejected below.
			_infiniteSpinTime = 0;
			
			if ( spinType != SpinType.CURRENT )
			{
				_currentSpinTrackingInfo.type = spinType;
			}
			_currentSpinTrackingInfo.reelStops         = reelStops;
			_currentSpinTrackingInfo.anticipationSpins = anticipationSpins;
			
			// A second SpinTo while already spinning to a result is accepted only as a quick stop.
			if ( _spinState == SpinState.STARTED || ( _spinState == SpinState.SPINNING_TO_RESULT && spinType == SpinType.QUICK_STOP ) )
			{
				SpliceAndAdjustSpin( _currentSpinTrackingInfo );
			}
			else if ( _spinState == SpinState.INFINITE_SPINNING && _autoInfiniteSpin )
			{
				// The reels' infinite spin is ended at the current time before new stops are
				// spliced.
				ApplyInfiniteSpin( false );
				SpliceAndAdjustSpin( _currentSpinTrackingInfo );
				_autoInfiniteSpin = false;
			}
			else
			{
				SlotUtil.Log.Debug( "Don't call SpinTo twice on the same spin unless the second time is a quick stop", null, null );
			}
		}
		
		/// <summary>
		/// The positions array must not be longer than _reels.
		/// </summary>
		public void SetStartingReelStopPosition( int[] positions )
		{
			for ( int i = 0; i < positions.Length; i++ )
			{
				_reels[i].SetStartingReelStopPosition( positions[i] );
			}
			_spinState = SpinState.ADJUST_SYMBOLS;			
		}

		// moves the reels and updates the currentSymbols array...
		public void UpdateSpinEvents( ref Symbol[][] currentWindowSymbols )
		{
			bool allReelsDone = true;
			if ( _spinState != SpinState.STOPPED )
			{
				DateTime now = DateTime.UtcNow;
				
				if ( _infiniteSpinTime > 0 && _infiniteSpinTime <= now.Ticks )
				{
					_infiniteSpinTime = Int64.MaxValue;
					ApplyInfiniteSpin( true );
					_spinState = SpinState.INFINITE_SPINNING;
					_autoInfiniteSpin = true;
				}

				for ( int i = 0; i < _reels.Length; i++ )
				{
					// currentWindowSymbols needs a row for each reel index.
					_reels[i].UpdateReelSpin( ref currentWindowSymbols[i], now );
					if ( !_reels[i].IsFinishedSpinning )
					{
						allReelsDone = false;
					}
				}
				
				// _spinState becomes STOPPED here, so later calls skip all work and SpinComplete
				// fires once per spin.
				if ( allReelsDone )
				{
					if ( _spinState != SpinState.ADJUST_SYMBOLS && SpinComplete != null )
					{
						SpinComplete( this, EventArgs.Empty );
					}
					_spinState = SpinState.STOPPED;

					SpinResultVerifier.VerifySpinResult( currentWindowSymbols );
				}
			}
		}
		
		public void InitWindow( ref Symbol[][] currentWindowSymbols, int[] startingReelPos )
		{
			// This leaves the state at ADJUST_SYMBOLS, so the next completed update stops
			// silently.
			SetStartingReelStopPosition( startingReelPos );
			for ( int i = 0; i < _reels.Length; i++ )
			{
				_reels[i].SetSymbols( ref currentWindowSymbols[i] );
			}
		}

		public void SetCMSData( Reel[] reels, SpinCurve[,] curves )
		{
			_reels = reels;
			_spinCurves = curves;			
		}

		public void ChangeReelStripToUse( int reelID, string[] reelStrip )
		{
			_reels[reelID].ChangeReelStripToUse( reelStrip );
		}
		
		public void RestoreReelStrip( int reelIndex, bool forceBaseReelStrip ) 
		{
			_reels[reelIndex].RestoreReelStrip( forceBaseReelStrip );
		}

		public void RestoreAllReelStrips( bool forceBaseReelStrip )
		{
			for ( int i = 0; i < _reels.Length; i++ )
			{
				_reels[i].RestoreReelStrip( forceBaseReelStrip );
			}
		}
				
		/// <summary>
		/// Does not change _spinState; by default _autoInfiniteSpin is left as it is.
		/// </summary>
		public void ApplyInfiniteSpin( bool enable, bool clearAutoInfiniteSpin = false )
		{
			DateTime now = DateTime.UtcNow;
			for ( int i = 0; i < _reels.Length; i++ )
			{
				_reels[i].InfiniteSpin( now, enable );
			}

			if ( clearAutoInfiniteSpin )
			{
				_autoInfiniteSpin = false;
			}
		}

		/// <summary>
		/// Runs in two passes: each reel splices its stop and reports a delay, then every reel
		/// adjusts to the longest one using the same time. For example, delays of 300, 500 and 450
		/// give every reel a length of 500. Under QUICK_STOP, reels that cannot quick stop are
		/// skipped in both passes.
		/// </summary>
		private void SpliceAndAdjustSpin( SpinTrackingInfo spinInfo )
		{
			int length = 0;
			int additionalDelay;				
			int maxAdditionalDelay = 0;
			SpinCurve curve;
			for ( int i = 0; i < _reels.Length; i++ )
			{
				if ( spinInfo.type == SpinType.QUICK_STOP && !_reels[i].CanQuickStop() ) continue;
				curve = CurrentCurve( spinInfo.type, i );
				// reelStops and anticipationSpins need an entry for each reel index;
				// maxAdditionalDelay is carried from reel to reel.
				additionalDelay = _reels[i].Splice( curve, spinInfo.reelStops[i], spinInfo.anticipationSpins[i], ref maxAdditionalDelay );
				length = Math.Max( length, additionalDelay );
			}
			
			DateTime now = DateTime.UtcNow;
			// Reset so the adjust pass accumulates its own running value from zero.
			maxAdditionalDelay = 0;
			for ( int i = 0; i < _reels.Length; i++ )
			{
				if ( spinInfo.type == SpinType.QUICK_STOP && !_reels[i].CanQuickStop() ) continue;
				_reels[i].AdjustSpinCurve( length, now, ref maxAdditionalDelay );
			}
			
			if ( spinInfo.type == SpinType.QUICK_STOP )
			{
				_spinState = SpinState.QUICK_STOP;
			}
			else
			{
				_spinState = SpinState.SPINNING_TO_RESULT;
			}
		}

		private SpinCurve CurrentCurve( SpinType spinType, int reelNum )
		{
			// CURRENT never gets here: StartSpinning and SpinTo keep the last type in its place.
			return _spinCurves[(int)spinType, reelNum];
		}
	}
}
