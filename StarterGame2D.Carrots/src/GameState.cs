/*
 * Plain holder for the lives left (starting at 3), the score (starting at 0) and a current spawner
 * scene object, with no logic of its own.
 */
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    public class GameState
    {
        public int NumberOfLivesRemaining
        {
            get { return _numberOfLivesRemaining; }
            set { _numberOfLivesRemaining = value; }
        }

        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        #region Private Member Variables
        private int _numberOfLivesRemaining = 3;
        private int _score = 0;
        private T2DSceneObject _currentSpawnerObject;
        /// <summary>
        /// Exposes _currentSpawnerObject, which stays null until something assigns it.
        /// </summary>
        public T2DSceneObject _currentSpawner
        {
            get { return _currentSpawnerObject; }
            set { _currentSpawnerObject = value; }
        }
        #endregion
    }
}
