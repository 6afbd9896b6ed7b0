namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// An object that ProcessList ticks once it is added with AddTickCallback.
    /// </summary>
    public interface ITickObject
    {
        /// <summary>
        /// Called every engine tick; move is the input of the player controlling the owner, or
        /// null, and dt the tick's length in seconds.
        /// </summary>
        void ProcessTick(Move move, float dt);

        /// <summary>
        /// Called with how far (0 to 1) the time between ticks has gone; ticks follow frames here,
        /// so the engine does not call it.
        /// </summary>
        void InterpolateTick(float k);
    }
}
