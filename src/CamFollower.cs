/*
 * Keeps a camera rig on the plane each frame and turns it between a sky-facing and a ground-facing
 * orientation as altitude rises. It eases the camera's distance toward a target distance, and ties
 * skybox exposure, far clip and fog to the same altitude ratio. The `animated` flag hands the
 * camera to coroutines and stops Update from placing it. The unlock animation freezes time, jumps
 * the camera to the target and widens the field of view, then restores everything. The game-over
 * animation slides the camera to a fixed pose and leaves it there until Reset. Reset restores the
 * rotation captured in Start, so it relies on Start having run first.
 */
using System.Collections;
using TORVEVIK.UnityToolkit.Vibration;
using UnityEngine;

public class CamFollower : MonoBehaviour
{
    /// <summary>
    /// Its distance to the rig becomes the radius that far clip and fog are placed around.
    /// </summary>
    [SerializeField] private Transform worldCenter;
    
    [SerializeField] private Plane plane;
    [SerializeField] public Camera cam;
    
    /// <summary>
    /// Degrees per second that the rig may turn toward its target rotation.
    /// </summary>
    [SerializeField] private float maxRotAngle;
    /// <summary>
    /// Altitude at which the altitude ratio reaches 1 and the view is tilted furthest down.
    /// </summary>
    [SerializeField] private float lookDownAltitude;
    /// <summary>
    /// minDownRatio and maxDownRatio bound the blend from sky view (0) to ground view (1) at ground
    /// and at lookDownAltitude.
    /// </summary>
    [SerializeField] private float minDownRatio;
    [SerializeField] private float maxDownRatio;
    
    /// <summary>
    /// Distances along the camera's local z: startDist before launch, then groundDist to maxAirDist
    /// as the altitude ratio goes from 0 to 1.
    /// </summary>
    [SerializeField] private float startDist;
    [SerializeField] private float groundDist;
    [SerializeField] private float maxAirDist;

    /// <summary>
    /// Units per second that the camera distance may change.
    /// </summary>
    [SerializeField] private float maxDistChangeSpeed;
    /// <summary>
    /// Fixed offset added to the camera's local position after the distance is applied.
    /// </summary>
    [SerializeField] private Vector3 delta;
    
    [SerializeField] private Material skyboxCam;
    /// <summary>
    /// Skybox `_Exposure` at ground and at full altitude ratio.
    /// </summary>
    [SerializeField] private float groundSkyboxAirThick;
    [SerializeField] private float skySkyboxAirThick;
    
    [Header("Unlock anim")] 
    [SerializeField] private float unlockTargetAnimDuration;
    [SerializeField] private float unlockMaxFov;
    [SerializeField] private AnimationCurve unlockCurve;

    [Header("Gameover anim")] 
    [SerializeField] private float gameoverAnimDuration;
    [SerializeField] private Transform gameOverPos;
    [SerializeField] private AnimationCurve gameoverCurve;
    
    [Header("Optims")] 
    [SerializeField] private float groundFarClip;
    [SerializeField] private float airFarClip;
    [SerializeField] private float fogLen;
    [SerializeField] private string smallObjLayerName;
    [SerializeField] private float smallObjCullDist;
    
    private float ratio;
    private float rotRatio;
    /// <summary>
    /// While true, Update does not touch the camera's local position, so coroutines can move it
    /// freely.
    /// </summary>
    private bool animated = false;

    private float lastDist = 0;
    private Quaternion initCamRotation;

    public void Start()
    {
        initCamRotation = cam.transform.localRotation;
        
        plane.onCollided.AddListener(OnPlaneCollided);
        
        int idx = LayerMask.NameToLayer(smallObjLayerName);
        // Unity reads one cull distance per layer, 32 in all; entries left at 0 use the far clip
        // plane, so only the small-object layer is culled earlier.
        float[] layerCullDistances = new float[32];
        layerCullDistances[idx] = smallObjCullDist;
        cam.layerCullDistances = layerCullDistances;
    }

    public void Reset()
    {
        StopAllCoroutines();
        
        // Snaps straight to the target rotation instead of turning at maxRotAngle, so a new round
        // does not start mid-turn.
        transform.rotation = GetTargetRotation(GetAltitudeRatio());
        cam.transform.localRotation = initCamRotation;
        animated = false;
        // Starting from startDist makes the first Update hold the camera at the pre-launch
        // distance without easing.
        lastDist = startDist;

    }
    
    private void Update()
    {
        ratio = GetAltitudeRatio();
        transform.position = plane.transform.position;
        // RotateTowards caps each frame's turn at maxRotAngle * deltaTime, so a sudden change of
        // gravity or heading is smoothed out.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, GetTargetRotation(ratio), maxRotAngle * Time.deltaTime);

        if (!animated)
        {
            float target;
            if (!plane.Started)
                target = startDist;
            else
                target = Mathf.Lerp(groundDist, maxAirDist, ratio);

            float newDist = lastDist;
            if (target != lastDist)
            {
                float lastDelta = target - lastDist;
                float lastDeltaSign = Mathf.Sign(lastDelta);
                // The step is capped by the remaining gap so it never overshoots: lastDist 10,
                // target 20, speed 30, deltaTime 0.1 gives min(3, 10) = 3, so newDist is 13.
                float deltaSpeed = Mathf.Min(maxDistChangeSpeed * Time.deltaTime, Mathf.Abs(lastDelta));
                newDist = lastDist + deltaSpeed * lastDeltaSign;
            }
            
            cam.transform.localPosition = new Vector3(0, 0, newDist) + delta;
            lastDist = newDist;
        }

        // The rig sits on the plane, so this is the plane's distance from the world centre.
        float distToRadius = (transform.position - worldCenter.position).magnitude;
        skyboxCam.SetFloat("_Exposure", Mathf.Lerp(groundSkyboxAirThick, skySkyboxAirThick, ratio));
        
        UpdateClipping(distToRadius, ratio);
        UpdateFog(distToRadius);
    }

    private void UpdateClipping(float distToRadius, float ratio)
    {
        // Example: distToRadius 100, groundFarClip 50, airFarClip 200, ratio 0.5 gives a far clip
        // of 100 + 125 = 225.
        cam.farClipPlane = distToRadius + Mathf.Lerp(groundFarClip, airFarClip, ratio);
    }

    private void UpdateFog(float distToRadius)
    {
        // Fog covers a band fogLen wide centred on distToRadius: with 100 and fogLen 20 it starts
        // at 90 and ends at 110.
        RenderSettings.fogStartDistance = distToRadius - fogLen * 0.5f;
        RenderSettings.fogEndDistance = distToRadius + fogLen * 0.5f;
    }

    private float GetAltitudeRatio()
    {
        // Negative altitudes clamp to 0 and anything above lookDownAltitude to 1.
        return Mathf.Clamp01(plane.LastAltitude / lookDownAltitude);
    }
    
    private Quaternion GetTargetRotation(float altitudeRatio)
    {
        Vector3 gravityRot = plane.GetGravityDir();
        Vector3 forward = plane.GetActualForwardDir();
        
        // lookSky faces the flight direction with up away from gravity; lookGround faces along
        // gravity with the flight direction as up.
        Quaternion lookSky = Quaternion.LookRotation(forward, -gravityRot);
        Quaternion lookGround = Quaternion.LookRotation(gravityRot, forward);
        
        // Maps the altitude ratio into [minDownRatio, maxDownRatio]: min 0.2, max 0.8 and ratio
        // 0.5 give 0.5. The result is also kept in the rotRatio field.
        rotRatio = minDownRatio + altitudeRatio * (maxDownRatio - minDownRatio);
        Quaternion frustrumRot = Quaternion.Lerp(lookSky, lookGround, rotRatio);

        return frustrumRot;
    }

    public void ShowUnlockTarget(TargetPos target)
    {
        // Pausing time stops the game while the coroutine, which runs on unscaled time, plays the
        // animation.
        Time.timeScale = 0;
        animated = true;
        
        StartCoroutine(UnlockTargetCoroutine(target));
    }
    
    private IEnumerator UnlockTargetCoroutine(TargetPos target)
    {
        TargetCamPos camPos = target.GetComponentInChildren<TargetCamPos>();
        if (camPos == null)
            Debug.LogWarningFormat("Missing TargetCamPos component in target {0}", target);
        
        // Init
        Vector3 initPos = cam.transform.position;
        Quaternion initRot = cam.transform.rotation;
        float initFov = cam.fieldOfView;
        
        // Targets
        Vector3 targetPos = camPos != null ? camPos.transform.position : target.transform.position + target.transform.up * 20;
        Quaternion targetRot = camPos != null ? camPos.transform.rotation : Quaternion.LookRotation(-target.transform.up, target.transform.forward);
        
        // Position and rotation jump at once; only the field of view is animated.
        cam.transform.position = targetPos;
        cam.transform.rotation = targetRot;
        
        // Animation
        float duration = 0;
        while (duration < unlockTargetAnimDuration)
        {
            // Progress is elapsed unscaled time over the duration, so the curve is sampled from 0
            // toward 1.
            float animAdvance = unlockCurve.Evaluate(duration / unlockTargetAnimDuration);
            
            cam.fieldOfView = Mathf.Lerp(initFov, unlockMaxFov, animAdvance);
            
            yield return new WaitForEndOfFrame();
            duration += Time.unscaledDeltaTime;
        }
        
        // Restoring the camera before clearing animated and resetting timeScale lets Update take
        // over from the saved pose.
        cam.transform.position = initPos;
        cam.transform.rotation = initRot;
        cam.fieldOfView = initFov;
        
        animated = false;
        Time.timeScale = 1;

        yield return null;
    }

    private void OnPlaneCollided()
    {
        // Update stops positioning the camera so the game-over animation is not overwritten;
        // animated stays set until Reset.
        animated = true;
        StartCoroutine(GameOverCoroutine());
    }
    
    private IEnumerator GameOverCoroutine()
    {
        // Init
        Vector3 initPos = cam.transform.position;
        Quaternion initRot = cam.transform.rotation;

        Vector3 targetPos = gameOverPos.position;
        Quaternion targetRot = gameOverPos.rotation;
        
        // Animation
        float duration = 0;
        while (duration < gameoverAnimDuration)
        {
            float animAdvance = gameoverCurve.Evaluate(duration / gameoverAnimDuration);
            
            // Both position and rotation are blended from the pose captured when the crash began
            // toward gameOverPos.
            cam.transform.position = Vector3.Lerp(initPos, targetPos, animAdvance);
            cam.transform.rotation = Quaternion.Lerp(initRot, targetRot, animAdvance);
            
            yield return new WaitForEndOfFrame();
            duration += Time.unscaledDeltaTime;
        }

        yield return null;
    }
}
