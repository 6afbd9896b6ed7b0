/*
 * Holds the mutable state of one particle (position, motion, spin, age, size, ParticleData and
 * color) as a value type whose properties read and write the backing fields directly, with no
 * checks.
 */
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.Core.VertexStruct;
using RenveBex.Torque.Util;

namespace RenveBex.Torque.T3D
{
    /// <summary>
    /// Because this is a struct, each assignment or return copies it, so setting a property on a
    /// copy held in a local or returned by a list indexer leaves the stored particle unchanged.
    /// </summary>
    public struct Particle
    {
        private ParticleData _particleData;
        private Vector3 _pos;
        private Vector3 _vel;
        private Vector3 _acc;
        private Vector3 _orientDir;
        private float _spinSpeed;
        /// <summary>
        /// Lifetime and age are separate integers that nothing here compares, so any ageing or
        /// expiry rule must be applied by the caller.
        /// </summary>
        private int _totalLifeTime;
        private int _currentAge;
        private Vector4 _color; // current color
        private float _size;

        public Vector3 Position
        {
            get { return _pos; }
            set { _pos = value; }
        }

        public Vector3 Velocity
        {
            get { return _vel; }
            set { _vel = value; }
        }

        public Vector3 Acceleration
        {
            get { return _acc; }
            set { _acc = value; }
        }

        public Vector3 OrientationDirection
        {
            get { return _orientDir; }
            set { _orientDir = value; }
        }

        public int TotalLifeTime
        {
            get { return _totalLifeTime; }
            set { _totalLifeTime = value; }
        }

        public int CurrentAge
        {
            get { return _currentAge; }
            set { _currentAge = value; }
        }

        public float SpinSpeed
        {
            get { return _spinSpeed; }
            set { _spinSpeed = value; }
        }

        public ParticleData ParticleData
        {
            get { return _particleData; }
            set { _particleData = value; }
        }

        public float Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Vector4 Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
