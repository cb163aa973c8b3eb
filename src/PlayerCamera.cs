/*
 * Drives the main camera as a mouse-controlled orbit around a followed transform. Each LateUpdate
 * it turns the stored planar direction by horizontal mouse movement and pitches by vertical
 * movement. It zooms with the scroll wheel and sphere-casts backwards to pull in when geometry
 * blocks the view. It then places the camera behind the smoothed follow point. Look input comes
 * from PlayerInputSO and only counts while a mouse button is held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityAtoms.BaseAtoms;

public class PlayerCamera : MonoBehaviour
{
    [Header("Framing")] public Camera Camera;
    public PlayerInputSO Input;
    public Transform FollowTransform;
    public float MinDynamicYFraming;
    private float yFramingAlpha;
    private float _currentYFraming;
    /// <summary>
    /// Each sharpness value feeds 1 - exp(-sharpness * deltaTime) as a lerp factor; at 10000 and a
    /// 60 fps frame that factor is 1 to float precision, so the value snaps.
    /// </summary>
    public float FollowingSharpness = 10000;

    public Vector2 FollowPointFraming = new Vector2(0f, 0f);
    public float MaxDynamicYFraming = 5f;

    [Header("Distance")] public float DefaultDistance = 6f;
    public float MinDistance = 0f;
    public float MaxDistance = 10f;
    public float DistanceMovementSpeed = 5f;
    public float DistanceMovementSharpness = 10f;

    [Header("Rotation")] public bool InvertX = false;

    public bool InvertY = false;

    [Range(-90f, 90f)] public float DefaultVerticalAngle = 20f;

    [Range(-90f, 90f)] public float MinVerticalAngle = -90f;

    [Range(-90f, 90f)] public float MaxVerticalAngle = 90f;

    public float RotationSpeed = 1f;
    public float RotationSharpness = 10000f;
    public bool RotateWithPhysicsMover = false;

    [Header("Obstruction")] public float ObstructionCheckRadius = 0.2f;
    public LayerMask ObstructionLayers = -1;
    public float ObstructionSharpness = 10000f;
    public List<Collider> IgnoredColliders = new List<Collider>();
    public Vector3Variable CameraPlanarDirection;
    public QuaternionVariable CameraRotation;
    /// <summary>
    /// This is the main camera's transform, which need not be this object's own transform.
    /// </summary>
    public Transform Transform { get; private set; }
    public float TargetDistance { get; set; }

    private bool _distanceIsObstructed;
    private float _currentDistance;
    private float _targetVerticalAngle;
    private Vector3 _currentFollowPosition;

    /// <summary>
    /// The non-allocating sphere cast fills this array; any hits past 32 are dropped.
    /// </summary>
    private RaycastHit[] _obstructions = new RaycastHit[MaxObstructions];
    private const int MaxObstructions = 32;
    private int _obstructionCount;

    private void OnValidate()
    {
        // Keeps the inspector defaults inside their min/max ranges whenever they are edited.
        DefaultDistance = Mathf.Clamp(DefaultDistance, MinDistance, MaxDistance);
        DefaultVerticalAngle = Mathf.Clamp(DefaultVerticalAngle, MinVerticalAngle, MaxVerticalAngle);
    }

    private void Awake()
    {
        // Replaces any camera assigned in the inspector with the main camera.
        Camera = Camera.main;
        Transform = Camera.transform;

        _currentDistance = DefaultDistance;
        TargetDistance = _currentDistance;

        // Pitch starts at zero, level with the follow transform's plane.
        _targetVerticalAngle = 0f;

    }

    private void Start()
    {
        // FollowTransform must already be assigned when Start runs.
        CameraPlanarDirection.SetValue(FollowTransform.forward);
        _currentFollowPosition = FollowTransform.position;
    }

    public void SetFollowTransform(Transform t)
    {
        // Re-seeding the direction and follow point starts the smoothing from the new target
        // rather than the old one.
        FollowTransform = t;
        CameraPlanarDirection.SetValue(FollowTransform.forward);
        _currentFollowPosition = FollowTransform.position;
    }

    private void LateUpdate()
    {
        // LateUpdate runs after Update, so the target has already moved this frame; nothing
        // happens while no follow transform is set.
        if (FollowTransform)
        {
            float deltaTime = Time.deltaTime;
            Vector2 lookInputVector = Vector2.zero;

            if (Input.RightMouseButtonDownVariable.Value || Input.LeftMouseButtonDownVariable.Value)
            {
                lookInputVector = Input.MouseDeltaVariable.Value;
            }

            Vector3 planarDirection = CameraPlanarDirection.Value;

            if (InvertX)
            {
                lookInputVector.x *= -1f;
            }

            if (InvertY)
            {
                lookInputVector.y *= -1f;
            }

            // Yaw rotates the previous planar direction about the follow transform's up axis by x
            // * RotationSpeed degrees.
            planarDirection = Quaternion.Euler(FollowTransform.up * (lookInputVector.x * RotationSpeed)) *
                              planarDirection;

            // The double cross product strips the component along up: with up (0,1,0) and
            // direction (1,1,0) the result is (1,0,0), keeping the direction flat relative to the
            // target.
            planarDirection = Vector3.Cross(FollowTransform.up, Vector3.Cross(planarDirection, FollowTransform.up));
            Quaternion planarRot = Quaternion.LookRotation(planarDirection, FollowTransform.up);
            // Moving the mouse up (positive y) lowers the angle, and because positive Euler x
            // pitches down, this tilts the view up within the clamped range.
            _targetVerticalAngle -= (lookInputVector.y * RotationSpeed);
            _targetVerticalAngle = Mathf.Clamp(_targetVerticalAngle, MinVerticalAngle, MaxVerticalAngle);
            Quaternion verticalRot = Quaternion.Euler(_targetVerticalAngle, 0, 0);
            // With RotationSharpness 10 and deltaTime 0.02 the factor is 1 - e^-0.2, so the camera
            // covers about 0.18 of the remaining turn this frame.
            Quaternion targetRotation = Quaternion.Slerp(Transform.rotation, planarRot * verticalRot,
                1f - Mathf.Exp(-RotationSharpness * deltaTime));

            Transform.rotation = targetRotation;

            // While obstructed, a scroll restarts the zoom from the pulled-in distance rather than
            // from the farther target the camera cannot reach.
            if (_distanceIsObstructed && Mathf.Abs(Input.MouseScrollVariable.Value.y) > 0f)
            {
                TargetDistance = _currentDistance;
            }

            // Scrolling forward (positive y) shortens the distance: y = 1 with
            // DistanceMovementSpeed 5 moves the target 5 units closer before clamping.
            TargetDistance += -Input.MouseScrollVariable.Value.y * DistanceMovementSpeed;

            TargetDistance = Mathf.Clamp(TargetDistance, MinDistance, MaxDistance);

            _currentFollowPosition = Vector3.Lerp(_currentFollowPosition, FollowTransform.position,
                1f - Mathf.Exp(-FollowingSharpness * deltaTime));

            Vector3 cameraTargetPosition;
            // An infinite distance marks that no usable hit has been found yet.
            RaycastHit closestHit = new RaycastHit();
            closestHit.distance = Mathf.Infinity;

            // Casts backwards along the camera's new facing from the follow point out to the
            // desired distance, ignoring trigger colliders.
            _obstructionCount = Physics.SphereCastNonAlloc(_currentFollowPosition, ObstructionCheckRadius,
                -Transform.forward, _obstructions, TargetDistance, ObstructionLayers,
                QueryTriggerInteraction.Ignore);
            for (int i = 0; i < _obstructionCount; i++)
            {
                bool isIgnored = false;

                for (int j = 0; j < IgnoredColliders.Count; j++)
                {
                    if (IgnoredColliders[j] == _obstructions[i].collider)
                    {
                        isIgnored = true;
                        break;
                    }
                }

                // Skips ignored colliders and hits at distance 0, which sphere casts report for
                // colliders already overlapping the start sphere.
                if (!isIgnored && _obstructions[i].distance < closestHit.distance && _obstructions[i].distance > 0)
                {
                    closestHit = _obstructions[i];
                }
            }

            // When obstructed, the distance eases toward the hit with ObstructionSharpness;
            // otherwise it eases back out toward TargetDistance.
            if (closestHit.distance < Mathf.Infinity)
            {
                _distanceIsObstructed = true;
                _currentDistance = Mathf.Lerp(_currentDistance, closestHit.distance,
                    1 - Mathf.Exp(-ObstructionSharpness * deltaTime));
            }
            else
            {
                _distanceIsObstructed = false;
                _currentDistance = Mathf.Lerp(_currentDistance, TargetDistance,
                    1 - Mathf.Exp(-DistanceMovementSharpness * deltaTime));
            }

            // Places the camera behind the smoothed follow point along this frame's rotation.
            cameraTargetPosition =
                _currentFollowPosition - ((targetRotation * Vector3.forward) * _currentDistance);

            // Vertical framing grows with distance: with MinDistance 0, MaxDistance 10 and
            // distance 5 the alpha is 0.5, giving a height halfway between MinDynamicYFraming and
            // MaxDynamicYFraming.
            yFramingAlpha = Mathf.InverseLerp(MinDistance, MaxDistance, _currentDistance);
            _currentYFraming = Mathf.Lerp(MinDynamicYFraming, MaxDynamicYFraming, yFramingAlpha);
            FollowPointFraming.y = Mathf.Lerp(_currentYFraming, FollowPointFraming.y,
                1f - Mathf.Exp(-DistanceMovementSharpness * deltaTime));
            // Framing offsets are applied along the camera's own right and up axes.
            cameraTargetPosition += Transform.right * FollowPointFraming.x;
            cameraTargetPosition += Transform.up * FollowPointFraming.y;

            Transform.position = cameraTargetPosition;

            // Yaw persists between frames only through this variable, because the next frame
            // starts from the planar direction stored here.
            CameraPlanarDirection.SetValue(planarDirection);
            CameraRotation.SetValue(Transform.rotation);
        }
    }
}
