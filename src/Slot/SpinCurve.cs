using System;
using UnityEngine;

namespace Slot
{
    /// <summary>
    /// Maps time since a spin began to how far a reel has moved. Times are DateTime ticks (100 ns),
    /// durations are milliseconds, and distances grow more negative as the reel spins.
    /// </summary>
    public class SpinCurve
    {
        private const int            TICKS_IN_MILLISECOND = 10000; // 1,000 microseconds * 10 (100 nanoseconds per tick) 
        public  const int            SLOWMOTION           = 1;     // set to 4 for slow motion
        /// <summary>
        /// Length of the blend from the old path to the adjusted one: 2,500,000 ticks is 250 ms.
        /// </summary>
        private const double         LERP_TIME            = 2500000.0;

        /// <summary>
        /// Milliseconds added to every configured spin duration.
        /// </summary>
        private const int REEL_SPIN_DURATION_DELAY = 500;
        private int _reelSpinDuration;
        private int _anticipationSpinDelay;
        private double _spinSpeed;
        private long _hitchDistance;

        private TimeSpan _hitchDuration;
        private AnimationCurve _hitchCurve;

        public bool DebugInfo { get; set; }
        
        public SpinCurve( int reelSpinDuration, int anticipationSpinDelay, int hitchDuration, int hitchDistance, int spinSpeed )
        {
            // For example, a configured duration of 2000 ms is stored as 2500 ms.
            _reelSpinDuration = reelSpinDuration + REEL_SPIN_DURATION_DELAY;
            _anticipationSpinDelay = anticipationSpinDelay;
            _spinSpeed = spinSpeed;
            
            // For example, a 300 ms hitch is 300 * 10,000 = 3,000,000 ticks.
            _hitchDuration = new TimeSpan( hitchDuration * TICKS_IN_MILLISECOND );
            _hitchDistance = hitchDistance;
            // Hitch shape over its 0..1 time. It rises from 0 to the full hitch distance at the
            // midpoint and falls back to 0, so the reel ends where it stopped.
            _hitchCurve = new AnimationCurve();
            _hitchCurve.AddKey(new Keyframe(0.0f, 0.0f, 45.0f * Mathf.Deg2Rad, 45.0f * Mathf.Deg2Rad));
            _hitchCurve.AddKey(new Keyframe(0.5f, 1.0f));
            _hitchCurve.AddKey(new Keyframe(1.0f, 0.0f));
        }

        /// <summary>
        /// Returns milliseconds. additionalTime is raised in place for anticipation spins, so
        /// callers sharing one variable see the delays add up. Example: 2500 base, 300 additional
        /// and 15,000,000 infinite-spin ticks give 2500 + 300 + 1500 = 4300 ms.
        /// </summary>
        public int Duration( CurveAdjustment adjustment, bool anticipationSpin, ref int additionalTime )
        {
            if ( anticipationSpin )
            {
                additionalTime += _anticipationSpinDelay;
            }
            // Infinite-spin ticks are cut to whole milliseconds, and SLOWMOTION scales the whole
            // result.
            return ( ( _reelSpinDuration + additionalTime + (int)( adjustment.TotalInfiniteSpinTicks / TICKS_IN_MILLISECOND ) ) * SLOWMOTION );
        }
        
        // computes the total distance based on elapsed time since start and any deductions for pausing 
        public long AdjustedDistance( bool anticipationSpin, DateTime start, DateTime current, DateTime end, CurveAdjustment adjustment )
        {
            long totalPauseTicks = CalculatePauseTicks( current, adjustment );
            long effectiveTicksFromStart = ( current - adjustment.TimeWeAppliedAdjustment ).Ticks - totalPauseTicks;

            long distance;
            // A TimeWeAppliedAdjustment of MinValue means no adjustment yet. In that case, or
            // before any unpaused time has passed, the plain linear distance is used.
            if ( adjustment.TimeWeAppliedAdjustment > DateTime.MinValue && effectiveTicksFromStart > 0 )
            {
                // our spin adjustment affects the entire remaining part of the spin, so calculate the distance a normal
                // spin would travel from this time till the end then pin the adjusted spin distance to the end
                long traditionalDistance              = Distance( anticipationSpin, start, end, end, adjustment );
                // Both paths start at the distance recorded at adjustment time and finish at end.
                // interpolationFactor runs from 0 to 1 over that span.
                long traditionalTotalRemainingDistance = traditionalDistance - adjustment.DistanceWhenWeAppliedAdjustment;
                long totalTicks                        = ( end - adjustment.TimeWeAppliedAdjustment ).Ticks;
                double interpolationFactor             = effectiveTicksFromStart / ( double ) totalTicks;

                // normal distance traveled since we read the adjusted spin params
                long traditionalDistanceTraveled = adjustment.DistanceWhenWeAppliedAdjustment + (long) ( traditionalTotalRemainingDistance * interpolationFactor );

                // distance we should travel using the adjusted spin params as if we've been spinning using those modified rules all along
                long adjustedDistanceTraveled = adjustment.DistanceWhenWeAppliedAdjustment + (long)( ( adjustment.FinalDistance - adjustment.DistanceWhenWeAppliedAdjustment ) * interpolationFactor );

                double diff = ( current - adjustment.TimeWeAppliedAdjustment ).Ticks - totalPauseTicks;
                // After 250 ms the adjusted path is used alone. Before that it is blended in so
                // the reel doesn't jump.
                if ( diff > LERP_TIME )
                {
                    distance = adjustedDistanceTraveled;
                }
                else
                {
                    // lerp between our traditional spin distance and the one we calculated at the same point given our updated spin parameters
                    long distanceDiff = adjustedDistanceTraveled - traditionalDistanceTraveled;
                    // Example: at 125 ms (diff 1,250,000), traditional -1000 and adjusted -1400
                    // give -1000 + (-400 * 0.5) = -1200.
                    distance = traditionalDistanceTraveled + (long) ( distanceDiff * ( diff / LERP_TIME ) );
                }
            }
            else
            {
                distance = Distance( anticipationSpin, start, current, end, adjustment );
            }
            return distance;
        }

        // computes the total distance based on elapsed time since start and any deductions for pausing 
        public long Distance( bool anticipationSpin, DateTime start, DateTime current, DateTime end, CurveAdjustment adjustment )
        {
            // naive approach
            long ticksSinceStart = ( current - start ).Ticks - CalculatePauseTicks( current, adjustment );
            // Linear in unpaused time. With _spinSpeed 0.001, one second (10,000,000 ticks) gives
            // -10,000.
            return (long)( ticksSinceStart * ( _spinSpeed * -1.0 ) );
        }

        public long HitchDistance( bool anticipationSpin, DateTime start, DateTime current, DateTime end, CurveAdjustment adjustment )
        {
            long hitchTime = current.Ticks - end.Ticks;

            // evaluate the hitch curve...
            float curveTime = hitchTime / (float)_hitchDuration.Ticks;
            // At 150 ms after the stop, curveTime is 0.5 and the offset is the full
            // _hitchDistance.
            return (long)( _hitchDistance * _hitchCurve.Evaluate( curveTime ) );
        }
        
        public bool Hitching( DateTime current, DateTime end )
        {
            // True until 300 ms after end.
            return ( current < ( end + _hitchDuration ) );
        }
        
        /// <summary>
        /// Includes a pause still in progress, measured up to current, so the distance stays frozen
        /// while paused.
        /// </summary>
        public static long CalculatePauseTicks( DateTime current, CurveAdjustment adjustment )
        {
            long totalPausedTicks = adjustment.TotalPausedTicks;
            if ( adjustment.Paused )
            {
                totalPausedTicks += ( current - adjustment.StartedPause ).Ticks;
            }

            return totalPausedTicks;
        }

        #region internal classes
        
        // This struct keeps track of the adjustment data corresponding to changes made to the spin of a specific reel.  
        // It is separate from the SpinCurve due to the fact that state data can by necessity change mid spin.
        public struct CurveAdjustment
        {
            /// <summary>
            /// CurveAdjustment is a value type. Its methods change only the instance they are
            /// called on, so call them on the stored field, not on a copy.
            /// </summary>
            public  void Reset()
            {
                TimeWeAppliedAdjustment = DateTime.MinValue;
                TotalPausedTicks        = 0;
                TotalInfiniteSpinTicks  = 0;
                DistanceWhenWeAppliedAdjustment = 0;
                FinalDistance = 0;
            }

            public long FinalDistance { get; set; }
            
            public DateTime TimeWeAppliedAdjustment { get; set; }
            
            public long DistanceWhenWeAppliedAdjustment { get; set; }
            
            public void Pause( DateTime time, bool enable )
            {
                // Repeating the current state is ignored, so a second pause call doesn't move
                // StartedPause.
                if ( Paused == enable )
                {
                    return;
                }

                Paused = enable;
                if ( Paused )
                {
                    StartedPause = time;
                }
                else
                {
                    // Only a finished pause is added here; a running one is counted by
                    // CalculatePauseTicks.
                    TotalPausedTicks += ( time - StartedPause ).Ticks;
                }
            }

            public DateTime StartedPause     { get; private set; }
            public long     TotalPausedTicks { get; private set; }
            public bool     Paused           { get; private set; }

            public void InfiniteSpin( DateTime time, bool enable )
            {
                if ( InfiniteSpinning == enable )
                {
                    return;
                }

                InfiniteSpinning = enable;
                if ( InfiniteSpinning )
                {
                    StartedInfiniteSpin = time;
                }
                else
                {
                    // The accumulated time lengthens the spin through Duration.
                    TotalInfiniteSpinTicks += ( time - StartedInfiniteSpin ).Ticks;
                }
            }
            
            public DateTime StartedInfiniteSpin { get; private set; }
            public long     TotalInfiniteSpinTicks { get; private set; }
            public bool     InfiniteSpinning { get; private set; }
        }
        #endregion
    }
}
