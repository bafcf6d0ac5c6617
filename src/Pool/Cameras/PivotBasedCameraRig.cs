using UnityEngine;

namespace Pool.Cameras
{
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        // This script is designed to be placed on the root object of a camera rig,
        // comprising 3 gameobjects, each parented to the next:

        // 	Camera Rig
        // 		Pivot
        // 			Camera
    
        protected Transform m_Cam; // the transform of the camera
        protected Transform m_Pivot; // the point at which the camera pivots around
        protected Vector3 m_LastTargetPosition;


        // get the transform of the main camera
        protected virtual void Awake ()
        {
            // This throws if no Camera exists among the children.
            m_Cam = GetComponentInChildren<Camera>().transform;
            // The pivot is the camera's direct parent, so the camera must sit immediately under
            // the pivot.
            m_Pivot = m_Cam.parent;
        }
    }
}
