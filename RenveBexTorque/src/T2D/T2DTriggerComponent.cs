/*
 * Reports overlap changes of its owner through three callbacks. Once per tick the scene graph
 * passes _ProcessOverlaps the overlapping objects of the owner's CollidesWith types, and the
 * component compares them with those it kept last tick.
 */
using System.Collections.Generic;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// ourObject is the trigger's owner; theirObject is the object overlapping it.
    /// </summary>
    public delegate void T2DTriggerComponentOnEnterDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    public delegate void T2DTriggerComponentOnLeaveDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    public delegate void T2DTriggerComponentOnStayDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    /// <summary>
    /// Makes its owner a trigger for the objects of the types in the owner's CollidesWith: after
    /// each tick OnEnter is called for an object that came to overlap it, OnStay for one that
    /// still does and OnLeave for one that no longer does.
    /// </summary>
    public class T2DTriggerComponent : TorqueComponent
    {
        public T2DTriggerComponentOnEnterDelegate OnEnter
        {
            get { return _onEnter; }
            set { _onEnter = value; }
        }

        public T2DTriggerComponentOnLeaveDelegate OnLeave
        {
            get { return _onLeave; }
            set { _onLeave = value; }
        }

        public T2DTriggerComponentOnStayDelegate OnStay
        {
            get { return _onStay; }
            set { _onStay = value; }
        }

        /// <summary>
        /// The inside list is not copied, so the copy's first tick reports OnEnter for everything
        /// already overlapping it.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T2DTriggerComponent trigger = (T2DTriggerComponent)obj;
            trigger.OnEnter = _onEnter;
            trigger.OnLeave = _onLeave;
            trigger.OnStay = _onStay;
        }

        /// <summary>
        /// With last tick's {A} and this tick's {A, B}: OnStay(A), then OnEnter(B); next tick {B}
        /// gives OnStay(B), then OnLeave(A). Enter and stay calls all come before leave calls.
        /// </summary>
        internal void _ProcessOverlaps(List<T2DSceneObject> overlaps)
        {
            T2DSceneObject ourObject = (T2DSceneObject)Owner;

            foreach (T2DSceneObject theirObject in overlaps)
            {
                if (!_inside.Contains(theirObject) && _onEnter != null)
                {
                    _onEnter(ourObject, theirObject);
                }
                else if (_inside.Contains(theirObject) && _onStay != null)
                {
                    _onStay(ourObject, theirObject);
                }
            }

            foreach (T2DSceneObject theirObject in _inside)
            {
                if (!overlaps.Contains(theirObject) && _onLeave != null)
                {
                    _onLeave(ourObject, theirObject);
                }
            }

            // Kept even when a callback is null, so an object that entered unreported counts as
            // inside and later gets OnStay.
            _inside = overlaps;
        }

        T2DTriggerComponentOnEnterDelegate _onEnter;
        T2DTriggerComponentOnLeaveDelegate _onLeave;
        T2DTriggerComponentOnStayDelegate _onStay;
        List<T2DSceneObject> _inside = new List<T2DSceneObject>();
    }
}
