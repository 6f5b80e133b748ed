using Microsoft.Xna.Framework;
using System;

namespace IceCreamDragon.support
{
    //creates a periodic update timer that executes a given delegate

    /// <summary>
    /// A timer class that invokes event handlers periodically
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// Public and may be changed while the timer runs; the next update compares against the new
        /// value.
        /// </summary>
        public TimeSpan interval;   //amount of time that must pass before update occurs 
        protected TimeSpan elapsed; //the amount of time that has passed since the last update
        protected bool stopped;     //whether the timer is stopped
        protected bool periodic;    //whether the timer keeps running after executing

        private Action action;      //the action to execute with [periodic] frequency

        public bool Periodic { get { return periodic; } set { periodic = value; } }

        /// <summary>
        /// makes a default timer object, which doesnt execute anything
        /// </summary>
        public Timer()
        {
            interval = new TimeSpan();
            stopped = true;
        }

        /// <summary>
        /// make a  timer object thayt does nothing, at a specified frequency
        /// </summary>
        /// <param name="interval"></param>
        public Timer(TimeSpan interval)
        {
            this.interval = interval;
            stopped = true;
        }

        /// <summary>
        /// make a  timer object that executes the [[actFunc]], at a specified frequency
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="actFunc"></param>
        public Timer(TimeSpan interval, Action actFunc)
        {
            action = actFunc;
            this.interval = interval;
            stopped = true;
        }

        public virtual void update(GameTime time)
        {
            if (!stopped)
            {
                elapsed += time.ElapsedGameTime;
                // Elapsed is zeroed after firing, not reduced by interval, so any overshoot is
                // dropped. With a 100 ms interval and elapsed reaching 116 ms, the next cycle
                // counts from 0, not 16.
                if (elapsed.CompareTo(interval) >= 0)
                {
                    // The action runs before the stop and the reset, so an action that sets
                    // interval (as both spawners do) only affects the next cycle.
                    execute();

                    //if the timer isnt periodic, stop it
                    if (!periodic) { stopped = true; }

                    elapsed = new TimeSpan();
                }
            }
        }

        //execute the action for this timer
        //(INTENDED FOR USE ONLY BY UPDATE)
        protected virtual void execute()
        {
            // Only the constructor that takes an Action sets action; timers built otherwise do
            // nothing here.
            if (action != null) action();
        }

        //returns whether the timer is stopped
        public bool Stopped()
        {
            return stopped;
        }

        //stops the time manually
        //must call start to reenable the timer
        public void Stop()
        {
            stopped = true;
        }

        //starts the timer. has no effect if timer is currently started
        public void Start()
        {
            // Elapsed time is kept; call reset as well to wait a full interval.
            stopped = false;
        }

        //resets the amount of time elapsed since the last update
        public void reset()
        {
            // Leaves stopped unchanged.
            elapsed = new TimeSpan();
        }
    }
}
