/*
 * Holds the counters for one game. Each StartGame creates a fresh instance, with 3 lives, 13
 * segments, a score of 0, and a current spawner object.
 */
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    public class GameState
    {
        /// <summary>
        /// CaterpillarFoliage takes one from this per hit and shows the lose screen once it drops
        /// below 1.
        /// </summary>
        int _numberOfLivesRemaining = 3;
        public int NumberOfLivesRemaining
        {
            get { return _numberOfLivesRemaining; }
            set { _numberOfLivesRemaining = value; }
        }

        int _score = 0;
        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        int _numberOfSegmentsRemaining = 13;
        public int NumberOfSegmentsRemaining
        {
            get { return _numberOfSegmentsRemaining; }
            set { _numberOfSegmentsRemaining = value; }
        }

        public T2DSceneObject _currentSpawner { get; set; }
    }
}
