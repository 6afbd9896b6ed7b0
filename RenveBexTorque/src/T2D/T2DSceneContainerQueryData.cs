using System;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.SceneGraph;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.T2D
{
    #region SceneContainerQueryData
    /// <summary>
    /// Parameters for a 2D container search: the area, a layer mask and a physics filter.
    /// onObjectFound is the callback for each object found.
    /// </summary>
    public class T2DSceneContainerQueryData : SceneContainerQueryData
    {
        /// <summary>
        /// Delegate designed to be invoked each time an object is found withing the query parameters.
        /// </summary>
        /// <param name="obj">Object that was found by the query.</param>
        public delegate void OnObjectFoundDelegate(ISceneContainerObject obj);

        /// <summary>
        /// The OnObjectFoundDelegate used to query objects.
        /// </summary>
        public OnObjectFoundDelegate onObjectFound;

        internal RectangleF _rectangle;
        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        internal uint _layerMask;
        /// <summary>
        /// Objects using physics are included unless this is set.
        /// </summary>
        internal bool _ignorePhysics = false;

        /// <summary>
        /// Rectangle that defines the area to search.
        /// </summary>
        public RectangleF Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        /// <summary>
        /// The mask used to match isolation layers.  Only objects on these layers will be returned in the search.  
        /// </summary>
        public uint LayerMask
        {
            get { return _layerMask; }
            set { _layerMask = value; }
        }

        /// <summary>
        /// Whether to ignore the objects who use physics to animate or not.
        /// </summary>
        public bool IgnorePhysics
        {
            get { return _ignorePhysics; }
            set { _ignorePhysics = value; }
        }
    }
    #endregion
}
