/*
 * Drives a single slot reel. It keeps a working copy of the reel strip, moves a scaled position
 * along it from a SpinCurve each frame, and recycles a fixed array of Symbol objects as whole
 * symbols scroll past. A spin starts with StartSpin. Once the result stop is known, Splice
 * retargets it and rewrites the strip ahead of the landing point from the strip in use.
 * UpdateReelSpin then advances it until the curve ends, a hitch plays and SpinComplete fires with
 * the visible window. The position is wrapped to the strip length by its setter, so index math
 * goes through the wrap helpers, and pause, infinite-spin and final-distance state live in the
 * shared CurveAdjustment.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace Slot
{
    public class Reel
    {
        /// <summary>
        /// One symbol of reel travel equals this many position units, the same as the number of
        /// DateTime ticks in a second, so 3 symbols is 30,000,000.
        /// </summary>
        private const long TICKS_PER_SECOND = 10000000L;
        /// <summary>
        /// Milliseconds added to the stop time when CalculateSpliceFactors retries after a clump
        /// adjustment would leave too few symbols.
        /// </summary>
        private const int MAX_CADENCE_FUDGE_FACTOR = 50;

        private const float STAGGER_OFFSET = -0.05f;      // This is to have the reels appear over the reel background.
                                                         // Normally, the symbol is on top of the background, but slot rule
                                                         // states that we want Wilds to show up over the reel, so the
                                                         // background must be on top.

        private int _id; 
        /// <summary>
        /// Becomes true only after the end hitch has also finished; UpdateReelSpin raises
        /// SpinComplete on the false-to-true change, so it fires once per spin.
        /// </summary>
        public bool IsFinishedSpinning { get; private set;}
        /// <summary>
        /// Set when the main curve runs out and the hitch phase begins, earlier than
        /// IsFinishedSpinning; Splice and AdjustSpinCurve do nothing once it is set.
        /// </summary>
        protected bool _isComplete = true;

        /// <summary>
        /// Reused by ToRect and read directly by SetAnticipation right after calling it.
        /// </summary>
        private Rect _rect = new Rect();
        private DateTime _startTime;
        private DateTime _endTime;
    
        /// <summary>
        /// These are the stop positions for the slot machine. The problem with the way we are currently handling it is that
        /// it is difficult to pause the game and have the symbols land exactly where they should be because all updates to
        /// the stop positions happen in the fabric of the spin curve update function and with a dropped in bonus we have no
        /// idea what the stops should be VS where they are so it's more or less impossible to continue the game unless we 
        /// forgo stopping them exactly where they are. It might be a better idea in the future to have the spin curve itself
        /// be responsible for the movement, and not actually update the position in the spin curve function.
        /// </summary>
        private long _currentReelPosition;               

        /// <summary>
        /// Working strip that positions index into; StartSpin and Splice overwrite entries in it,
        /// so it is kept as a clone rather than the caller's array.
        /// </summary>
        protected string[] _reelStripSymbolNames;
        /// <summary>
        /// Strip given to SetCMSData, brought back by RestoreReelStrip(true).
        /// </summary>
        private string[] _baseReelStripSymbolNames;
        /// <summary>
        /// Strip that splices copy from; its length can differ from the working strip, so it has
        /// its own wrap helper.
        /// </summary>
        private string[] _reelStripSymbolNamesToUse; 
        /// <summary>
        /// Strip in use before the last ChangeReelStripToUse, brought back by
        /// RestoreReelStrip(false); null after SetCMSData.
        /// </summary>
        private string[] _previousReelStripSymbolNames;

        private float _reelHeight;
        private float _reelWidth;

        /// <summary>
        /// Visible rows run from _windowTopOffset to _windowBottomOffset; the buffer sizes add
        /// hidden rows above and below, which TopOfWindow and BottomOfWindow include.
        /// </summary>
        private int _windowTopOffset;
        private int _windowBottomOffset;
        private int _topBufferSize;
        private int _bottomBufferSize;
        private int _topSymbolIndex;

        /// <summary>
        /// Position at StartSpin; every position UpdateReelSpin sets is this plus a curve distance,
        /// so it stays fixed for the whole spin.
        /// </summary>
        private long _startingReelStopPosition;
        /// <summary>
        /// Curve distance reached at the last update; SymbolsLeft and CalculateSpliceFactors
        /// measure the remaining travel from it.
        /// </summary>
        private long _distanceMovedSoFar;
        private SpinCurve.CurveAdjustment _curveAdjustment;
        /// <summary>
        /// Stop index from the last Splice, in terms of the strip in use; StartSpin uses it to
        /// realign the working strip, and changing strips clears it.
        /// </summary>
        private int? _lastCMSReelStop;

        private SpinCurve _spinCurve;
        private bool _isAnticipationSpin;
        private bool _isPaused;
        private bool _isInfiniteSpin;

        private ReelSpinDirection _orientation;
        /// <summary>
        /// Whole-symbol position that the Symbol array layout currently matches; UpdateSymbols
        /// steps it by one symbol per array rotation and SetSymbolPosition draws the fractional gap
        /// to the real position.
        /// </summary>
        private long _sinceLastArrayShiftRS;

        private GameObject _reelObject;
        private HighlightObject _anticipationHighlight;
        private float[] _anticipationNormalSpeeds;
        private float[] _anticipationAcceleratedSpeeds;
        private ReelResult _reelResult;

        public event EventHandler<ReelSpinCompleteEventArgs> SpinComplete;
        public event EventHandler AnticipationEvent;
        public event EventHandler<HitchCompleteEventArgs> HitchEvent;
    
        public Vector3 Position { get { return _reelObject.transform.localPosition; } set { _reelObject.transform.localPosition = value; } }
        /// <summary>
        /// Orientation values whose remainder by 3 is zero count as vertical, for example 0 and 3;
        /// IsPositive holds only for values below 2.
        /// </summary>
        public bool IsVertical { get { return (int)_orientation % 3 == 0; } }
        public bool IsHorizontal { get { return (int)_orientation % 3 > 0; } }
        public bool IsPositive { get { return (int)_orientation < 2; } }
        public ReelResult ReelResult { get { return _reelResult; } }

        private long CurrentReelStopPosition
        {
            get { return _currentReelPosition; } 
            // Wraps into 0 up to strip length times TICKS_PER_SECOND; on a 20-symbol strip
            // -5,000,000 becomes 195,000,000.
            set { _currentReelPosition = RelativePositionToWrappedPosition(value); }
        }

        /// <summary>
        /// With window rows 0 to 2 and one buffer row on each side, TopOfWindow is -1,
        /// BottomOfWindow 3 and SymbolCount 5, matching a Symbol array whose element 0 is row
        /// TopOfWindow.
        /// </summary>
        private int TopOfWindow { get { return _windowTopOffset - _topBufferSize; } }
        private int BottomOfWindow { get { return _windowBottomOffset + _bottomBufferSize; } }
        private int SymbolCount { get { return BottomOfWindow - TopOfWindow + 1; } }


        public Reel(GameObject parent, int id)
        {
            _id = id;
            // This object becomes the parent of the symbols and the anticipation highlight, and
            // its local position is what Position reads and writes.
            _reelObject = new GameObject(string.Format("Reel_{0}", id.ToString()));
            if (parent != null)
                _reelObject.transform.parent = parent.transform;

            // Starts finished and complete, so until StartSpin UpdateReelSpin only holds position
            // and raises no event.
            IsFinishedSpinning = true;
            _lastCMSReelStop = null;
            _isPaused = _isInfiniteSpin = false;
        }
    
        /// <summary>
        /// Begins a spin from the current position and returns the DateTime tick at which roughly
        /// SymbolCount + 1 symbols of travel remain at average speed, as estimated by
        /// TimeToCycleWindow.
        /// </summary>
        public long StartSpin(SpinCurve spinCurve, DateTime startTime)
        {
            // After a splice the working strip holds a partial copy. Copying the whole strip in
            // use, with the current top-of-window index matched to the last stop's top-of-window
            // index, turns the working strip back into a rotated copy of it.
            if (_lastCMSReelStop != null)
            {
                int oldIndex = RelativeIndexToWrappedIndex(TimeToIndex(CurrentReelStopPosition) + TopOfWindow);
                int newIndex = RelativeIndexToUseWrappedIndex((int)_lastCMSReelStop + TopOfWindow);
                CopyCMSReelToReelStrip(newIndex, oldIndex, -1);
            }
            else
            {
                // Without a previous splice only the array-shift marker is snapped to the current
                // whole symbol.
                UpdateLastArrayShift();
            }
        
            IsFinishedSpinning = _isComplete = false;
            _spinCurve = spinCurve;
            _startTime = startTime;

            _startingReelStopPosition = CurrentReelStopPosition;
            _distanceMovedSoFar = 0;
            // The shared adjustment is reset before the duration is measured from it.
            _curveAdjustment.Reset();

            // Any value Duration writes to its ref argument is discarded at spin start.
            int ignored = 0;
            _endTime = _startTime.AddMilliseconds(_spinCurve.Duration(_curveAdjustment, false, ref ignored));
            return _endTime.Ticks - TimeToCycleWindow(_endTime);
        }

        /// <summary>
        /// Retargets a running spin to land on reelStop of the strip in use. It recomputes the end
        /// time with the anticipation flag, works out how many whole symbols remain, stores the
        /// landing distance in the adjustment and rewrites that many working-strip entries from the
        /// landing point on. It returns 0 at once if the main curve has already finished.
        /// </summary>
        public int Splice(SpinCurve spinCurve, int reelStop, bool isAnticipationSpin, ref int additionalTime)
        {
            if (_isComplete)
            { return 0; }

            _lastCMSReelStop = reelStop;
            _spinCurve = spinCurve;

            _isAnticipationSpin = isAnticipationSpin;
            DateTime adjustedEndTime = _startTime.AddMilliseconds(_spinCurve.Duration(_curveAdjustment, isAnticipationSpin, ref additionalTime));

            int returnValue, symbolsLeft, startReelStripIdx, startCMSStripIdx;
            long finalDist;

            returnValue = CalculateSpliceFactors(reelStop, adjustedEndTime, out finalDist, out symbolsLeft, out startReelStripIdx, out startCMSStripIdx, true);

            // UpdateReelSpin puts the reel at the starting position plus this distance once the
            // curve ends, so the copy below must match it.
            _curveAdjustment.FinalDistance = finalDist;

            // The copy starts at the landing top-of-window index, so whenever symbolsLeft is at
            // least SymbolCount the final buffered window shows the strip in use from reelStop +
            // TopOfWindow onward.
            CopyCMSReelToReelStrip(RelativeIndexToUseWrappedIndex(startCMSStripIdx), RelativeIndexToWrappedIndex(startReelStripIdx), symbolsLeft);
            
            return returnValue;
        }

        /// <summary>
        /// While enabled, UpdateReelSpin keeps following the curve past _endTime; the adjustment is
        /// told the time of the switch.
        /// </summary>
        public void InfiniteSpin(DateTime time, bool enable)
        {
            _isInfiniteSpin = enable;
            _curveAdjustment.InfiniteSpin(time, enable);
        }

        /// <summary>
        /// Like InfiniteSpin, pausing keeps UpdateReelSpin on the curve branch past _endTime while
        /// the adjustment records the time.
        /// </summary>
        public void Pause(DateTime time, bool enable)
        {
            _isPaused = enable;
            _curveAdjustment.Pause(time, enable);
        }
        
        /// <summary>
        /// Re-times a running spin from adjustmentTime and the current distance, adding fudgeFactor
        /// milliseconds. Example: started at 0 with a new duration of 1000 ms, an adjustment at 900
        /// ms would end under 300 ms later, so the end moves to 1200 ms.
        /// </summary>
        public void AdjustSpinCurve(int fudgeFactor, DateTime adjustmentTime, ref int additionalTime)
        {
            if (_isComplete)
            { return; }

            _curveAdjustment.TimeWeAppliedAdjustment = adjustmentTime;
            _curveAdjustment.DistanceWhenWeAppliedAdjustment = _distanceMovedSoFar;

            int duration = _spinCurve.Duration(_curveAdjustment, _isAnticipationSpin, ref additionalTime) + fudgeFactor;

            // We want a minimum of .3 seconds to spin to look decent.
            int minimunTime = 300;

            _endTime = _startTime.AddMilliseconds(duration);
            if (_endTime < adjustmentTime.AddMilliseconds(minimunTime))
            { _endTime = adjustmentTime.AddMilliseconds(minimunTime); }

        }

        /// <summary>
        /// Places the reel on whole symbol pos without spinning, as both the current and the
        /// starting position, and snaps the array-shift marker to it.
        /// </summary>
        public void SetStartingReelStopPosition(int pos)
        {
            CurrentReelStopPosition = IntToTime(pos);
            _startingReelStopPosition = CurrentReelStopPosition;

            UpdateLastArrayShift();
        }

        /// <summary>
        /// Per-frame step. While the main curve runs, or the reel is paused or infinite, it moves
        /// the position along the curve. The first frame past the end starts the punch hitch, sets
        /// _isComplete and raises HitchEvent without moving. Later frames follow the curve's hitch
        /// offset around the final position until Hitching is false, then snap to the final
        /// position, end anticipation and raise SpinComplete once.
        /// </summary>
        public void UpdateReelSpin(ref Symbol[] reelSymbols, DateTime time)
        {
            // we should never get into this state
            if (!_isComplete)
            {
                bool isSpinDataMissing = false;

                if (_spinCurve == null)
                {
                    isSpinDataMissing = true;
                }                
                if (SlotData.window == null)
                {
                    isSpinDataMissing = true;
                }
                else if (SlotData.window.spinTiming == null)
                {
                    isSpinDataMissing = true;
                }
                else if (SlotData.window.spinTiming.endHitch == null)
                {
                    isSpinDataMissing = true;
                }

                if (isSpinDataMissing)
                {
                    // Missing curve or end-hitch data opens a system error popup whose callback
                    // loads the intro scene.
                    MonoSingleton<PopupManager>.Instance.OpenSystemErrorPopup(
                        ErrorCode.COMMON_UNKNOWN,
                        (int idx) =>
                        {
                            MonoSingleton<SlotSceneManager>.Instance.LoadScene(PELDERIXSceneType.Intro);
                        }

                    );
                }
            }

            bool raiseFinishSpinningEvent = false;

            if (!_isComplete)
            {
                // Ticks from CalculatePauseTicks are taken off the current time before comparing
                // with _endTime, so they do not count toward reaching the end.
                if (time.Ticks - SpinCurve.CalculatePauseTicks(time, _curveAdjustment) < _endTime.Ticks || _isInfiniteSpin || _isPaused)
                {
                    _distanceMovedSoFar = _spinCurve.AdjustedDistance(_isAnticipationSpin, _startTime, time, _endTime, _curveAdjustment);
                    CurrentReelStopPosition = RelativePositionToWrappedPosition(_startingReelStopPosition + _distanceMovedSoFar);
                }
                else
                {
                    // do not play a hitch if there is no hitch data
                    if (SlotData.window.spinTiming.endHitch.y > 0f)
                    {
                        Vector3 punch = Vector3.zero;
                        punch.y += SlotData.window.spinTiming.endHitch.y;
                        // The punch moves the reel object itself, carrying its child symbols,
                        // along y only, and springs back to where it started.
                        _reelObject.transform.DOPunchPosition(
                            punch, 
                            SlotData.window.spinTiming.endHitch.duration, 
                            SlotData.window.spinTiming.endHitch.vibrato, 
                            SlotData.window.spinTiming.endHitch.elasticity
                        );
                    }

                    _isComplete = true;

                    if (HitchEvent != null)
                    { HitchEvent(this, new HitchCompleteEventArgs(_id)); }
                }
            }
            else
            {
                // During the hitch the position is the landing point plus the curve's hitch
                // distance, checked against the curve's own end time.
                if (_spinCurve != null && _spinCurve.Hitching(time, _endTime))
                {
                    long hitchDistance = _spinCurve.HitchDistance(_isAnticipationSpin, _startTime, time, _endTime, _curveAdjustment);
                    CurrentReelStopPosition = RelativePositionToWrappedPosition(_startingReelStopPosition + _curveAdjustment.FinalDistance + hitchDistance);
                }
                else
                {
                    // True only on the first frame after the hitch ends.
                    raiseFinishSpinningEvent = !IsFinishedSpinning;
                    IsFinishedSpinning = true;
                    EndAnticipation();
                    CurrentReelStopPosition = RelativePositionToWrappedPosition(_startingReelStopPosition + _curveAdjustment.FinalDistance);
                }
            }

            UpdateSymbols(ref reelSymbols);

            if (raiseFinishSpinningEvent && SpinComplete != null)
            { SpinComplete(this, new ReelSpinCompleteEventArgs(GetResult(reelSymbols))); }
        }

        /// <summary>
        /// Makes the given symbols children of this reel and fills them in strip order: element i
        /// shows the working-strip symbol at row TopOfWindow + i from the current position. Local
        /// positions are zeroed here, and the next UpdateSymbols places them.
        /// </summary>
        public void SetSymbols(ref Symbol[] reelSymbols)
        {
            for (int i = 0; i < reelSymbols.Length; ++i)
            {
                reelSymbols[i].transform.parent = _reelObject.transform;
                reelSymbols[i].transform.localPosition = Vector3.zero;

                int stripIndex = RelativePositionToWrappedIndex(CurrentReelStopPosition + IntToTime(TopOfWindow + i));
                reelSymbols[i].Height = _reelHeight;
                reelSymbols[i].Width = _reelWidth;
                reelSymbols[i].SymbolType = _reelStripSymbolNames[stripIndex];
            }
        }

        /// <summary>
        /// index is a visible-window row, shifted past the top buffer into the array index
        /// SetSymbolPosition expects. With even set the symbol moves half a cell further along the
        /// spin axis, midway between cells index and index + 1.
        /// </summary>
        public void AddUnifiedSymbol(Symbol sym, int index, bool even)
        {
            index += _topBufferSize;

            sym.transform.parent = _reelObject.transform;
            sym.Height = _reelHeight;
            sym.Width = _reelWidth;

            SetSymbolPosition(sym, index);
            if (even)
                sym.Position -= IsVertical ? new Vector3(0.0f, 0.5f * _reelHeight) : new Vector3(0.5f * _reelWidth, 0.0f);
        }

        /// <summary>
        /// The strip in use starts as the base strip and the working strip is a clone of it, so
        /// splices never write into the caller's array.
        /// </summary>
        public void SetCMSData(string[] reel, int orientation, float reelHeight, float reelWidth, int windowTopOffset,
            int windowBottomOffset, int topBufferSize, int bottomBufferSize)
        {
            _baseReelStripSymbolNames = reel;
            _reelStripSymbolNamesToUse = _baseReelStripSymbolNames;
            _previousReelStripSymbolNames = null;
            _reelHeight = reelHeight;
            _reelWidth = reelWidth;
            _windowTopOffset = windowTopOffset;
            _windowBottomOffset = windowBottomOffset;
            _topBufferSize = topBufferSize;
            _bottomBufferSize = bottomBufferSize;

            _reelStripSymbolNames = _reelStripSymbolNamesToUse.Clone() as string[];
            _orientation = (ReelSpinDirection)orientation;
        }

        /// <summary>
        /// Returns the visible window only, without buffer rows, in the parent's local space.
        /// Vertical example: reel at y 0, rows 0 to 2 and reel height 1 give y -2.5 and height 3,
        /// spanning the cells drawn at y 0, -1 and -2.
        /// </summary>
        public Rect ToRect()
        {
            if (IsVertical)
            {
                float height = _reelHeight * (_windowBottomOffset - _windowTopOffset + 1);
                _rect.x = _reelObject.transform.localPosition.x - .5f * _reelWidth;
                _rect.y = _reelObject.transform.localPosition.y - (_windowBottomOffset + .5f) * _reelHeight;
                _rect.width = _reelWidth;
                _rect.height = height;
            }
            else
            {
                float width = _reelWidth * (_windowBottomOffset - _windowTopOffset + 1);
                _rect.x = _reelObject.transform.localPosition.x - (_windowBottomOffset + .5f) * _reelWidth;
                _rect.y = _reelObject.transform.localPosition.y - .5f * _reelHeight;
                _rect.width = width;
                _rect.height = _reelHeight;
            }
            return _rect;
        }
        /// <summary>
        /// Does nothing unless the last Splice flagged an anticipation spin. It then shows the
        /// highlight with the accelerated or normal phase speeds, switches every given symbol to
        /// the anticipation animation and raises AnticipationEvent; EndAnticipation hides the
        /// highlight when the reel finishes.
        /// </summary>
        public void CheckAnticipation(bool showParticles, bool accelerated, Symbol[] symbols)
        {
            if (_isAnticipationSpin)
            {
                if (_anticipationHighlight != null)
                {
                    _anticipationHighlight.gameObject.SetActive(true);

                    if (accelerated)
                    {
                        _anticipationHighlight.Setup(_anticipationAcceleratedSpeeds);
                    }
                    else
                    {
                        _anticipationHighlight.Setup(_anticipationNormalSpeeds);
                    }

                    _anticipationHighlight.StartHighlights(showParticles, 0.0f);
                }

                for (int i = 0; i < symbols.Length; ++i)
                {
                    symbols[i].Animation = Symbol.AnimationType.ANTICIPATION;
                }

                if (AnticipationEvent != null)
                { AnticipationEvent(this, EventArgs.Empty); }
            }
        }

        public void SetAnticipation(HighlightObject anticipation, float[] normalSpeed, float[] acceleratedSpeed)
        {
            // Must run first because the highlight is sized and centred from _rect.
            ToRect();

            _anticipationHighlight = anticipation;

            _anticipationHighlight.Scale = new Vector3(_rect.width, _rect.height);
            _anticipationHighlight.transform.position = _rect.center;
            _anticipationHighlight.transform.parent = _reelObject.transform;

            //store off the phase speed orbs for anticipation.  This is because, in the case of wildfire, there can be sometimes be
            //a huge number of wilds on the reels during a wild spin.  The increase in visuals and particles then becomes staggering
            //So in this case, we will set the accelerated phases to a lower speed.
            _anticipationNormalSpeeds = normalSpeed;
            _anticipationAcceleratedSpeeds = acceleratedSpeed;

            // Hidden until CheckAnticipation shows it.
            _anticipationHighlight.gameObject.SetActive(false);
        }

        /// <summary>
        /// Remembers the old strip for RestoreReelStrip, rebuilds the working clone and forgets the
        /// last splice stop, so the next StartSpin only snaps the shift marker instead of
        /// realigning against a stop on another strip.
        /// </summary>
        public void ChangeReelStripToUse(string[] newReels)
        {
            _previousReelStripSymbolNames = _reelStripSymbolNamesToUse;
            _reelStripSymbolNamesToUse = newReels;
            _reelStripSymbolNames = _reelStripSymbolNamesToUse.Clone() as string[];
            _lastCMSReelStop = null;
        }

        /// <summary>
        /// With false the strip from before the last change comes back; that change is itself
        /// recorded, so two calls in a row swap between the same two strips.
        /// </summary>
        public void RestoreReelStrip(bool forceBaseReelStrip)
        {
            if (forceBaseReelStrip)
            { ChangeReelStripToUse(_baseReelStripSymbolNames); }
            else
            { ChangeReelStripToUse(_previousReelStripSymbolNames); }
        }

        /// <summary>
        /// Quick stop is allowed only while more than a full buffered window of symbols remains
        /// before the scheduled end.
        /// </summary>
        public bool CanQuickStop()
        { return SymbolsLeft(_endTime) > SymbolCount; }

        /// <summary>
        /// i indexes the working strip directly and is not wrapped.
        /// </summary>
        public string GetCurrentSymbolAtIndex(int i)
        {
            return _reelStripSymbolNames[i];
        }

        /// <summary>
        /// Copies the visible rows out of the array, skipping the top buffer, returns every symbol
        /// to the idle animation and caches the result; the window top offset goes into the
        /// ReelResult so callers can look up by row.
        /// </summary>
        public ReelResult GetResult(Symbol[] reelSymbols)
        {
            Symbol[] symbolResult = new Symbol[_windowBottomOffset - _windowTopOffset + 1];
            for (int i = 0; i < symbolResult.Length; i++)
            {
                symbolResult[i] = reelSymbols[i + _topBufferSize];
            }

            for (int i = 0; i < reelSymbols.Length; ++i)
            {
                reelSymbols[i].Animation = Symbol.AnimationType.IDLE;
            }

            _reelResult = new ReelResult(_id, _windowTopOffset, symbolResult);
            return _reelResult;
        }

        #region Helper Functions
        /// <summary>
        /// Wraps into 0 up to max. The second modulo covers exact negative multiples: with max 20,
        /// -25 gives 15 and -20 gives 20 and then 0.
        /// </summary>
        protected long HandleWrapAround(long relativePosition, long max)
        {
            if (relativePosition < 0)
            {
                relativePosition = relativePosition % max + max;
                relativePosition = relativePosition % max;
            }
            else if (relativePosition >= max)
            { relativePosition = relativePosition % max; }

            return relativePosition;
        }

        protected long RelativePositionToWrappedPosition(long relativePosition)
        { return HandleWrapAround(relativePosition, IntToTime(_reelStripSymbolNames.Length)); }

        protected long RelativeIndexToWrappedPosition(int index)
        { return HandleWrapAround(IntToTime(index), IntToTime(_reelStripSymbolNames.Length)); }

        /// <summary>
        /// Floors to a whole symbol first, then wraps by the working strip length.
        /// </summary>
        protected int RelativePositionToWrappedIndex(long relativePosition)
        { return (int)HandleWrapAround(TimeToIndex(relativePosition), _reelStripSymbolNames.Length); }

        protected int RelativeIndexToWrappedIndex(int index)
        { return (int)HandleWrapAround(index, _reelStripSymbolNames.Length); }

        /// <summary>
        /// Wraps by the length of the strip in use, which can differ from the working strip.
        /// </summary>
        protected int RelativeIndexToUseWrappedIndex(int index)
        { return (int)HandleWrapAround(index, _reelStripSymbolNamesToUse.Length); }

        /// <summary>
        /// Floors the current position to a whole symbol; the position is not negative because its
        /// setter wraps it.
        /// </summary>
        protected void UpdateLastArrayShift()
        { _sinceLastArrayShiftRS = CurrentReelStopPosition - (CurrentReelStopPosition % TICKS_PER_SECOND); }

        protected void UpdateLastArrayShift(long value)
        { _sinceLastArrayShiftRS = RelativePositionToWrappedPosition(value); }

        protected static long IntToTime(int i)
        { return i * TICKS_PER_SECOND; }

        /// <summary>
        /// Floors to a symbol index for negatives too: 25,000,000 gives 2, -5,000,000 gives -1 and
        /// -10,000,000 gives -1.
        /// </summary>
        protected static int TimeToIndex(long i)
        { return i > 0 || i % TICKS_PER_SECOND == 0 ? (int)(i / TICKS_PER_SECOND) : (int)(i / TICKS_PER_SECOND) - 1; }

        protected static float TimeToFloat(long i)
        { return (float)(i / (double)TICKS_PER_SECOND); }

        /// <summary>
        /// Symbols of travel, as a fraction, between the distance reached so far and the curve's
        /// distance at desiredStopTime. diff is positive when that target distance is below the
        /// distance so far; otherwise SymbolCount is returned.
        /// </summary>
        protected double SymbolsLeft(DateTime desiredStopTime)
        {
            long finalDist = _spinCurve.Distance(_isAnticipationSpin, _startTime, desiredStopTime, desiredStopTime, _curveAdjustment);

            long diff = _distanceMovedSoFar - finalDist;

            if (diff < 0)
            { diff = IntToTime(SymbolCount); }

            return TimeToFloat(diff);
        }

        /// <summary>
        /// Returns -1 for any reel and index, so the clump adjustment in CalculateSpliceFactors
        /// stays 0.
        /// </summary>
        protected static int ClumpPosition(string[] reel, int index)
        {
            return -1;
        }

        protected static int ClumpAmountLeft(string[] reel, int index, int maxClumpSize)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Rotates the Symbol array one symbol at a time until the position is less than a symbol
        /// above the shift marker. The object leaving one end becomes the new entry at the other
        /// and gets the strip symbol just outside the buffered window. Afterwards every symbol is
        /// placed, and the number of rotations is returned.
        /// </summary>
        protected int UpdateSymbols(ref Symbol[] reelSymbols)
        {
            bool loop = true;
            int shiftCount = 0;

            // Example with 20 symbols: marker 50,000,000 and position 34,000,000 rotate twice, at
            // diffs -16,000,000 and -6,000,000, and stop at marker 30,000,000 with diff 4,000,000.
            while (loop)
            {
                long diff = CurrentReelStopPosition - _sinceLastArrayShiftRS;
                Symbol lastSymbol = reelSymbols[reelSymbols.Length - 1];
                Symbol firstSymbol = reelSymbols[0];

                // The position fell below the marker, either by a small negative diff or by a diff
                // near a full strip because it wrapped downward past 0. Example with 20 symbols:
                // marker 0 and position 195,000,000 give a diff above 190,000,000, so the array
                // rotates once and the marker wraps to 190,000,000.
                if ((diff < 0 && diff > IntToTime(-_reelStripSymbolNames.Length + 2)) ||
                    diff > IntToTime(_reelStripSymbolNames.Length - 1))
                {
                    for (int i = reelSymbols.Length - 1; i > 0; --i)
                    { reelSymbols[i] = reelSymbols[i - 1]; }

                    reelSymbols[0] = lastSymbol;
                    // The new first entry shows the symbol one row above the buffered window at
                    // the marker.
                    int reelIndex = RelativePositionToWrappedIndex(_sinceLastArrayShiftRS + IntToTime(TopOfWindow) - TICKS_PER_SECOND);
                    shiftCount++;
                    reelSymbols[0].SymbolType = _reelStripSymbolNames[reelIndex];
                    UpdateLastArrayShift(_sinceLastArrayShiftRS - TICKS_PER_SECOND);
                }
                else if ((diff >= IntToTime(1) && diff < IntToTime(_reelStripSymbolNames.Length + 2)) ||
                    diff <= IntToTime(-_reelStripSymbolNames.Length + 2))
                {
                    for (int i = 0; i < reelSymbols.Length - 1; ++i)
                    { reelSymbols[i] = reelSymbols[i + 1]; }
                    reelSymbols[reelSymbols.Length - 1] = firstSymbol;
                    // The new last entry shows the symbol one row below the buffered window.
                    int reelIndex = RelativePositionToWrappedIndex(_sinceLastArrayShiftRS + IntToTime(BottomOfWindow) + TICKS_PER_SECOND);
                    shiftCount++;
                    reelSymbols[reelSymbols.Length - 1].SymbolType = _reelStripSymbolNames[reelIndex];
                    UpdateLastArrayShift(_sinceLastArrayShiftRS + TICKS_PER_SECOND);
                }
                else
                {
                    loop = false;
                    if (shiftCount > 0)
                    {
                        UpdateLastArrayShift();
                    }
                }
            }

            for (int i = 0; i < reelSymbols.Length; ++i)
            { SetSymbolPosition(reelSymbols[i], i); }

            return shiftCount;
        }

        /// <summary>
        /// Draws element index at row TopOfWindow + index, shifted by the fraction between the
        /// marker and the true position so the reel scrolls smoothly between rotations. Example:
        /// marker 30,000,000, position 34,000,000, TopOfWindow -1, index 0 and reel height 2 give
        /// offset -14,000,000 and a y of the reel's y plus 2.8.
        /// </summary>
        protected void SetSymbolPosition(Symbol symbol, int index)
        {
            Vector3 position = Position; // They want this Z lookup
            long offset = _sinceLastArrayShiftRS -
                          CurrentReelStopPosition + IntToTime(TopOfWindow + index);
            if (IsVertical)
            { position.y = Position.y - TimeToFloat((long)(offset * _reelHeight)); }
            else
            { position.x = Position.x - TimeToFloat((long)(offset * _reelWidth)); }

            //We want symbols to stagger so that the symbols get cut off by the reel. Most likely they
            //     want this so that the wilds cut them off and not the otherway around. To get ths, we set it so that
            //     the symbol with the lower z index appears on top of the one with the higher z index. So the symbol
            //     at index 0 will have the highest z and the symbol at index length - 1 will have the lowest.
            //     By Convention, objects with a lower z values are 'on top' of objects with a higher z value. E.g.
            //     a reel with z = 0 will be on top of a background object with z = 1
            position.z += index * STAGGER_OFFSET;

            symbol.Position = position;
        }

        /// <summary>
        /// Copies names from the strip in use into the working strip, wrapping each side by its own
        /// length; a negative count means the full length of the strip in use.
        /// </summary>
        protected void CopyCMSReelToReelStrip(int cmsStart, int reelStart, int numOfSymbols)
        {
            if (numOfSymbols < 0)
            { numOfSymbols = _reelStripSymbolNamesToUse.Length; }

            for (int i = 0; i < numOfSymbols; ++i)
            {
                var reelIndex = RelativeIndexToWrappedIndex(reelStart + i);
                var cmsIndex = RelativeIndexToUseWrappedIndex(cmsStart + i);
                _reelStripSymbolNames[reelIndex] = _reelStripSymbolNamesToUse[cmsIndex];
            }
        }

        /// <summary>
        /// Rounds the remaining travel up to whole symbols, at least SymbolCount, and sets the
        /// landing distance that many symbols below the floored distance so far. Example:
        /// -123,000,000 floors to -13, and 7.2 symbols left rounds to 8; with SymbolCount 5 the
        /// final distance is -21 symbols, -210,000,000. The two start indices are the working-strip
        /// and strip-in-use indices of the landing top-of-window row.
        /// </summary>
        private int CalculateSpliceFactors(int reelStop, DateTime desiredStopTime, out long finalDistance, out int symbolsLeft, out int startReelStripIndex, out int startCMSStripIndex, bool increaseTime)
        {
            int returnValue = 0;

            double dblSymbolsLeft = SymbolsLeft(desiredStopTime);

            symbolsLeft = (int)Math.Ceiling(dblSymbolsLeft);
            symbolsLeft = Math.Max(SymbolCount, symbolsLeft);
            finalDistance = IntToTime(TimeToIndex(_distanceMovedSoFar) - symbolsLeft);

            startReelStripIndex = TimeToIndex(_startingReelStopPosition + finalDistance) + TopOfWindow;
            startCMSStripIndex = reelStop + TopOfWindow;

            int cms_clumpPosition = ClumpPosition(_reelStripSymbolNamesToUse,
                RelativeIndexToUseWrappedIndex(reelStop + TopOfWindow + symbolsLeft));
            int rs_clumpPosition = ClumpPosition(_reelStripSymbolNames, RelativeIndexToWrappedIndex(startReelStripIndex - cms_clumpPosition));

            int clumpAdjustment = 0;

            if (rs_clumpPosition > 0)
            { clumpAdjustment += rs_clumpPosition; }
            if (cms_clumpPosition > 0)
            { clumpAdjustment += cms_clumpPosition; }

            // Positive clump positions shorten the copy while more than -TopOfWindow symbols would
            // remain. Otherwise, on the first call only, a retry 50 ms later is taken if it yields
            // more symbols than the current count plus the strip-in-use clump position. The retry
            // passes increaseTime as false, so it cannot recurse again.
            if (clumpAdjustment > 0)
            {
                if (symbolsLeft - clumpAdjustment > -TopOfWindow)
                { symbolsLeft = symbolsLeft - clumpAdjustment; }
                else if (increaseTime)
                {
                    // if we are at this point, it means that their is clumping that greater than we thought,
                    // so we should fudge the last array update ever so slightly to prevent seeing the
                    // end of the reel spin.

                    long finalDistanceTemp;
                    int startReelStripIndexTemp, startCMSStripIndexTemp, symbolsLeftTemp;

                    int returnFactor = CalculateSpliceFactors(reelStop, desiredStopTime.AddMilliseconds(MAX_CADENCE_FUDGE_FACTOR),
                        out finalDistanceTemp, out symbolsLeftTemp, out startReelStripIndexTemp, out startCMSStripIndexTemp, false);

                    if (symbolsLeftTemp > symbolsLeft + cms_clumpPosition)
                    {
                        returnValue = returnFactor;
                        finalDistance = finalDistanceTemp;
                        startReelStripIndex = startReelStripIndexTemp;
                        startCMSStripIndex = startCMSStripIndexTemp;
                        symbolsLeft = symbolsLeftTemp;
                    }
                }
            }

            return returnValue;
        }

        private void EndAnticipation()
        {
            if (_anticipationHighlight != null)
            {
                _anticipationHighlight.StopHighlights();
                _anticipationHighlight.gameObject.SetActive(false);
            }
        }

        //I keep running into instances where we set up bad values on these symbols. This string is to help identify where those instances are occuring.
        private string SymbolChangeData(Symbol sym, string value, long time, long distance, long lastArrayUpdate, int offset)
        {
            return string.Format("At time: {0} dist: {1} symbol loaded {2} ({3} -> {4}), last update: {5}",
                time, distance, offset, sym.SymbolType, value, lastArrayUpdate);
        }

        /// <summary>
        /// Scales the whole spin time by (SymbolCount + 1) over the symbols still to travel,
        /// estimating at average speed the ticks needed to pass one buffered window plus a symbol.
        /// Example: a 2 s spin of 20,000,000 ticks with 40 symbols left and SymbolCount 5 gives
        /// 3,000,000 ticks, 0.3 s.
        /// </summary>
        private long TimeToCycleWindow(DateTime endTime)
        { return Convert.ToInt64((endTime.Ticks - _startTime.Ticks) * ((SymbolCount + 1) / SymbolsLeft(endTime))); }
    }
}
