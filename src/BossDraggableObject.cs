/*
 * Lets the object move along x within the joint's limits only while it is being touched, and locks
 * x again on release. The joint is looked up in Awake, and the base class handles the dragging
 * itself.
 */
using UnityEngine;

public class BossDraggableObject : DraggableObject
{
    ConfigurableJoint joint;
    #region unity methods
    protected override void Awake()
    {
        base.Awake();
        joint = gameObject.GetComponent<ConfigurableJoint>();
    }
    #endregion

    #region protected methods

    protected override void TouchBegan(Vector3 position)
    {
        joint.xMotion = ConfigurableJointMotion.Limited;
        base.TouchBegan(position);
    }

    protected override void TouchEnded(Vector3 iPosition)
    {
        joint.xMotion = ConfigurableJointMotion.Locked;
        base.TouchEnded(iPosition);
    }
    #endregion
}
