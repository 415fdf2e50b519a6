/*
 * Spins its transform every frame, in edit mode too, by rotateAngle times the per-axis
 * rotateSpeed. When mouseEnabled is set, a left-button press whose ray hits the collider bounds,
 * followed by a release, adds a flick to rotateSpeed based on drag distance and duration. After
 * that, each frame multiplies any speed component whose magnitude exceeds its baseline by damping
 * until it falls within the baseline, then snaps it back. setColliderType creates the hit-test
 * collider on first need and removes colliders of the other listed kinds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoRotate : MonoBehaviour
{
    public Camera _camera;

    public CommonEnum.ColliderType colliderType;

    /// <summary>
    /// Created lazily by setColliderType the first time mouse input is processed.
    /// </summary>
    [HideInInspector]
    public Collider coli;
    public Vector3 rotateAngle = Vector3.forward;
    public Vector3 rotateSpeed = Vector3.one;
    public float damping = 0.98f;
    public bool mouseEnabled = false;
    public bool reverse = false;
    public float mouseMomentum = 3;

    private Transform m_trans;
    private bool mouseDown = false;
    private Vector3 mousePosition;
    private Vector3 mouseDownPosition;
    private float mouseDownTime;

    /// <summary>
    /// Baseline speed captured in Awake; flicks are added to it and decayed speeds return to it.
    /// </summary>
    private Vector3 originRotateSpeed;

    void Awake()
    {
        this.enabled = true;

        m_trans = transform;
        // Copying here fixes the baseline to the inspector value, so later changes to rotateSpeed
        // do not move it.
        originRotateSpeed = rotateSpeed;
        _camera = (_camera == null) ? Camera.main : _camera;

        // Any negative component replaces the whole baseline with (1,1,1), not just that axis;
        // rotateSpeed itself keeps its value.
        if (originRotateSpeed.x < 0 || originRotateSpeed.y < 0 || originRotateSpeed.z < 0)
        {
            originRotateSpeed = Vector3.one;
            Debug.LogError("Rotate speed mast set the float value greater than 0 !");
        }
    }

    void Update()
    {
        _AutoRotate();
    }

    //free rotate
    private void _AutoRotate()
    {
        if (mouseEnabled)
        {
            mousePosition = Input.mousePosition;

            // The collider is set up only when mouse input is first handled, so a colliderType
            // chosen in the inspector beforehand is the one used.
            if (coli == null)
            {
                setColliderType(colliderType);
            }

            if (mouseDown && Input.GetMouseButtonUp(0))
            {
                mouseDown = false;
                // The drag vector from release back to press, times mouseMomentum, divided by
                // seconds held. Example: press at x 100, release at x 300 after 0.5 s with
                // momentum 3 gives mouseSpeed.x = (100 - 300) * 3 / 0.5 = -1200.
                // Input.mousePosition has z 0, so mouseSpeed.z is 0.
                Vector3 mouseSpeed = (mouseDownPosition - mousePosition) * mouseMomentum / (Time.time - mouseDownTime);

                // Each axis gets half the sum of the other two components; in the example
                // rotateSpeed.y and rotateSpeed.z become their baselines minus 600, and
                // rotateSpeed.x stays at its baseline because mouseSpeed.y is 0.
                rotateSpeed.x = originRotateSpeed.x + (mouseSpeed.y + mouseSpeed.z) * 0.5f;
                rotateSpeed.y = originRotateSpeed.y + (mouseSpeed.x + mouseSpeed.z) * 0.5f;
                rotateSpeed.z = originRotateSpeed.z + (mouseSpeed.x + mouseSpeed.y) * 0.5f;
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // Tests against the collider's world-space axis-aligned bounds, so a press just
                // outside the actual shape can still start a drag.
                if (coli.bounds.IntersectRay(_camera.ScreenPointToRay(mousePosition)))
                {
                    mouseDown = true;
                    mouseDownPosition = mousePosition;
                    mouseDownTime = Time.time;
                }
            }

        }


        // Axes with a zero rotateAngle component are left untouched, speed included.
        Vector3 rotate = rotateAngle * Time.deltaTime;
        // A damping above 1 would make the speed grow, so it is clamped and the field itself is
        // rewritten.
        damping = damping > 1 ? 1 : damping;

        if (rotate.x != 0)
        {
            // Decay is per frame: a speed of 10 with baseline 1 and damping 0.98 becomes 9.8, then
            // 9.604, and so on. A negative speed shrinks in magnitude the same way until it is
            // within the baseline, then snaps to the positive baseline, reversing direction.
            if (rotateSpeed.x <= 0)
            {
                rotateSpeed.x = (-rotateSpeed.x <= originRotateSpeed.x) ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            else
            {
                rotateSpeed.x = (rotateSpeed.x <= originRotateSpeed.x) ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            // reverse flips the sign of the applied rotation without changing rotateSpeed.
            rotate.x *= reverse ? -rotateSpeed.x : rotateSpeed.x;
        }

        if (rotate.y != 0)
        {
            if (rotateSpeed.y <= 0)
            {
                rotateSpeed.y = (-rotateSpeed.y <= originRotateSpeed.y) ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            else
            {
                rotateSpeed.y = (rotateSpeed.y <= originRotateSpeed.y) ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            rotate.y *= reverse ? -rotateSpeed.y : rotateSpeed.y;
        }

        if (rotate.z != 0)
        {
            if (rotateSpeed.z <= 0)
            {
                rotateSpeed.z = (-rotateSpeed.z <= originRotateSpeed.z) ? originRotateSpeed.z : rotateSpeed.z * damping;
            }
            else
            {
                rotateSpeed.z = (rotateSpeed.z <= originRotateSpeed.z) ? originRotateSpeed.z : rotateSpeed.z * damping;
            }
            rotate.z *= reverse ? -rotateSpeed.z : rotateSpeed.z;
        }

        m_trans.Rotate(rotate);
    }

    /// <summary>
    /// 设置拖拽范围
    /// </summary>
    /// <param name="value">Value.</param>
    public void setColliderType(CommonEnum.ColliderType value)
    {
        // Skips rebuilding when the requested type is already set and its collider exists.
        if (colliderType == value && coli != null) return;

        colliderType = value;

        // Each case removes colliders of the five other listed kinds, then reuses an existing
        // collider of the chosen kind or adds one.
        switch (colliderType)
        {
            case CommonEnum.ColliderType.Box:
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();

                coli = this.gameObject.GetComponent<BoxCollider>();
                if (coli == null)
                {
                    coli = this.gameObject.AddComponent<BoxCollider>();
                }
                break;

            case CommonEnum.ColliderType.Sphere:
                this.removeColliders<BoxCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();

                coli = this.gameObject.GetComponent<SphereCollider>();
                if (coli == null)
                {
                    coli = this.gameObject.AddComponent<SphereCollider>();
                }
                break;
            case CommonEnum.ColliderType.Capsule:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();

                coli = this.gameObject.GetComponent<CapsuleCollider>();
                if (coli == null)
                {
                    coli = this.gameObject.AddComponent<CapsuleCollider>();
                }
                break;

            case CommonEnum.ColliderType.Mesh:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();

                coli = this.gameObject.GetComponent<MeshCollider>();
                if (coli == null)
                {
                    coli = this.gameObject.AddComponent<MeshCollider>();
                }
                break;

            case CommonEnum.ColliderType.Wheel:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<TerrainCollider>();

                coli = this.gameObject.GetComponent<WheelCollider>();
                if (coli == null)
                {
                    coli = this.gameObject.AddComponent<WheelCollider>();
                }
                break;

            case CommonEnum.ColliderType.Terrain:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();

                coli = this.gameObject.GetComponent<TerrainCollider>();
                if (coli == null)
                {
                    coli = this.gameObject.AddComponent<TerrainCollider>();
                }
                break;
        }
    }

    /// <summary>
    /// Removes every component of type T on this GameObject, immediately in edit mode and at the
    /// end of the frame in play mode.
    /// </summary>
    private void removeColliders<T>() where T : Component
    {
        Component[] colliders = this.gameObject.GetComponents<T>();

        foreach (T collider in colliders)
        {
            if (collider != null)
            {
                if (Application.isPlaying) GameObject.Destroy(collider);
                else GameObject.DestroyImmediate(collider);
            }
        }
    }
}
