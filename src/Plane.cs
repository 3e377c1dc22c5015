/*
 * Flies a physics body around a spherical world centered on the World transform. Before launch the
 * body is kinematic and pinned to preLaunchTarget; Go schedules a delayed launch that turns
 * physics on and pushes it forward. Each physics step then applies gravity toward the center
 * reduced by lift, a decaying forward force and the player's blow force, and turns the body along
 * its velocity. Reset must run first, as FixedUpdate reads CoreDef; a collision ends the flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Plane : MonoBehaviour
{
    [SerializeField]
    public Rigidbody body;
    /// <summary>
    /// Child rolled around its local forward axis for banking and barrel rolls, while the body
    /// itself only follows velocity.
    /// </summary>
    [SerializeField]
    private Transform cont;
    [SerializeField]
    public World world;
    [SerializeField]
    private float speedDirectionRatio;
    [SerializeField]
    private float maxRotPerSec;
    [SerializeField]
    private ParticleSystem blowParticles;
    [SerializeField]
    private ParticleSystem airFlowParticules;
    [SerializeField]
    private ParticleSystem perfectParticules;
    [SerializeField]
    public TargetDir targetDir;

    [SerializeField]
    private TORVEVIK.UnityToolkit.FX crashFx;
    [SerializeField]
    private TORVEVIK.UnityToolkit.FX crashBestFx;
    [SerializeField]
    private TORVEVIK.UnityToolkit.FX perfectLaunchFx;
    [SerializeField]
    private TORVEVIK.UnityToolkit.FX rollFx;

    [SerializeField]
    private Transform preLaunchTarget;
    /// <summary>
    /// Seconds between Go and launch; in a perfect launch, also the span over which the time-scale
    /// curve runs.
    /// </summary>
    [SerializeField]
    private float launchDelay;
    [SerializeField]
    private AnimationCurve perfectTimeScaleCurve;
    [SerializeField]
    private float barrelRollTime;
    public bool Collided { get; private set; }
    public bool Blowing { get; set; }
    public bool Started { get; private set; }
    private LevelsHandler levels;
    private Vector3 startRight;
    private float launchTime;
    /// <summary>
    /// Scales the launch push, the power-level forward force and how long that force lasts.
    /// </summary>
    float launchForceRatio;
    public CoreGameDef CoreDef { get; private set; }
    
    [HideInInspector]
    public UnityEngine.Events.UnityEvent onCollided;

    /// <summary>
    /// Stores CoreDef before calling FixedUpdate, which reads it; with Started false that call only
    /// snaps the plane to preLaunchTarget and refreshes the altitude values.
    /// </summary>
    public void Reset(CoreGameDef coreDef)
    {
        this.CoreDef = coreDef;
        Started = false;
        body.isKinematic = true;
        body.velocity = Vector3.zero;
        Collided = false;
        Blowing = false;
        perfect = false;
        perfectParticules.Stop();
        startRight = transform.right;
        FixedUpdate();
        cont.localRotation = Quaternion.identity;
        targetDir.Reset();
    }
    bool perfect;
    public void Go(LevelsHandler levels, Quaternion direction, float forceRatio, bool perfect)
    {
        this.levels = levels;
        this.launchForceRatio = forceRatio;
        this.perfect = perfect;
        transform.rotation = direction;
        StartCoroutine(DelayedLaunch());
    }
    IEnumerator DelayedLaunch()
    {
        if (!perfect)
        {
            yield return new WaitForSeconds(launchDelay);
        }
        else
        {
            TORVEVIK.UnityToolkit.FX.TryPlayInstance(perfectLaunchFx, transform);
            float remainingDelay = launchDelay;
            // Time.deltaTime is scaled, so a curve below 1 stretches the real wait: a constant 0.5
            // makes a 1-second delay last about 2 real seconds.
            while(remainingDelay > 0)
            {
                Time.timeScale = perfectTimeScaleCurve.Evaluate(1.0f - (remainingDelay / launchDelay));
                yield return new WaitForEndOfFrame();
                remainingDelay -= Time.deltaTime;
            }
            Time.timeScale = 1.0f;
        }

        body.isKinematic = false;
        body.AddForce(transform.rotation * Vector3.forward * levels.PowerLevel.levelDef.startForce * launchForceRatio);
        Started = true;
        // Recaptured at launch because GetFlatForwardDir measures forward against this right
        // vector.
        startRight = transform.right;
        launchTime = Time.time;
        // For example, duration 3 and ratio 0.5 give 1.5 seconds; FixedUpdate divides by the full
        // 3, so the forward ratio starts at 0.5 and reaches 0 after 1.5 seconds.
        forwardForceRemainingDuration = levels.LiftLevel.levelDef.forwardForceDuration * launchForceRatio;
        if (perfect)
        {
            perfectParticules.Play();
        }
    }

    public void UpdateLaunchDirection(Quaternion direction)
    {
        transform.rotation = direction;
    }

    public Vector3 GetGravityDir()
    {
        return (world.transform.position - transform.position).normalized;
    }

    /// <summary>
    /// Crossing the center direction with a right vector gives a direction tangent to the sphere;
    /// this one uses the launch-time right, GetActualForwardDir the current one.
    /// </summary>
    public Vector3 GetFlatForwardDir()
    {
        return Vector3.Cross(GetGravityDir(), startRight).normalized;
    }

    public Vector3 GetActualForwardDir()
    {
        return Vector3.Cross(GetGravityDir(), transform.right).normalized;
    }
    private void Update()
    {
        // Blow particles
        ParticleSystem.EmissionModule blowEmit = blowParticles.emission;
        blowEmit.enabled = Blowing;
        if (Blowing)
        {
            blowParticles.transform.forward = blowForce;
        }

        // Air flow particles
        ParticleSystem.EmissionModule flowEmit = airFlowParticules.emission;
        flowEmit.enabled = Started && !Collided;
    }

    public float LastClampedAltitude { get; private set; }
    public float LastAltitude { get; private set; }

    private void FixedUpdate()
    {
        UpdateRoll();
        Vector3 gDir = GetGravityDir();
        float altitude = (world.transform.position - transform.position).magnitude;
        // LastAltitude is height above ground and can go negative; the clamped copy stays within 0
        // to maxLiftAltitude for the lift curve.
        LastAltitude = altitude - CoreDef.groundHeight;
        LastClampedAltitude = Mathf.Clamp((altitude - CoreDef.groundHeight), 0, CoreDef.maxLiftAltitude);
        if (Started)
        {
            // Gravity starts at full strength toward the center; lift is subtracted from it below
            // before it is applied.
            float g = CoreGameDef.gravity;
            //set gravity
            gravityForce = gDir * g;
            if (!Collided)
            {
                // set forward movement
                Vector3 forwardDir = GetActualForwardDir();
                // add lifting force
                float groundLiftRatio = 0;
                // Ground lift only applies below maxLiftAltitude above ground: with
                // maxLiftAltitude 10 and 5 above ground, the curve is read at 0.5.
                if (altitude < CoreDef.groundHeight + CoreDef.maxLiftAltitude)
                {
                    float evaluation = CoreDef.lifAltitudeCurve.Evaluate(LastClampedAltitude / CoreDef.maxLiftAltitude);
                    groundLiftRatio = Mathf.Lerp(0, CoreDef.groundLiftRatio, evaluation);
                }
                // Positive while moving toward the center; InverseLerp clamps, so climbing gives 0
                // and the minimum fall lift.
                fallSpeed = Vector3.Dot(body.velocity, gDir);
                float fallSpeedRatio = Mathf.InverseLerp(0, CoreDef.liftMaxFallingSpeed, fallSpeed);
                float liftRatio = Mathf.Lerp(CoreDef.minFallLiftRatio, CoreDef.maxFallLiftRatio, fallSpeedRatio);
                // Lift is a fraction of gravity: liftRatio 0.6 plus ground lift 0.2 leaves a net
                // pull of 0.2 g, and a sum above 1 pushes outward.
                float liftforce = g * (liftRatio + groundLiftRatio);
                gravityForce -= gDir * liftforce;

                // set forward
                float forwardRatio = 1;
                if (levels.LiftLevel.levelDef.forwardForceDuration > 0)
                {
                    forwardForceRemainingDuration -= Time.deltaTime * forwardRatio;
                    float evaluation = Mathf.Clamp01(forwardForceRemainingDuration / levels.LiftLevel.levelDef.forwardForceDuration);
                    forwardRatio *= evaluation;
                }
                // Forward force grows linearly with altitude: ratio 0.1 at 5 above ground
                // multiplies it by 1.5.
                float forwardAltiude = 1 + CoreDef.forwardGrowAltitudeRatio * LastAltitude;
                float forwardScalar = (CoreDef.constantForwardForce + levels.PowerLevel.levelDef.forwardForce * forwardRatio * launchForceRatio) * forwardAltiude;
                // Higher flight bends forward toward the center: with forwardDownRatio 0.3 at half
                // forwardDownMaxAltitude, the direction is lerped 15 percent toward gDir.
                float forwardDownRatio = Mathf.Lerp(0, CoreDef.forwardDownRatio, Mathf.Clamp01(LastAltitude / CoreDef.forwardDownMaxAltitude));
                Vector3 lerpForward = Vector3.Lerp(forwardDir, gDir, (forwardDownRatio));
                forwardForce = lerpForward * forwardScalar;
                body.AddForce(forwardForce);

                Blow();

                // Oriente Plane
                Quaternion lookRot = Quaternion.LookRotation(body.velocity.normalized, -gDir);
                body.transform.rotation = lookRot;
                if (Blowing || Rolling)
                {
                    cont.localRotation = Quaternion.identity;
                    cont.Rotate(Vector3.forward, -actualRotateY);
                }
                else
                {
                    cont.localRotation = Quaternion.identity;
                }
            }
            body.AddForce(gravityForce);
        }
        else
        {
            transform.position = preLaunchTarget.transform.position;
        }
    }

    float fallSpeed;
    float actualRotateY;

    float rollStart;
    bool Rolling;

    /// <summary>
    /// Ignored while a roll is running, so repeated wind triggers do not restart it.
    /// </summary>
    public void StartRoll()
    {
        if (Rolling)
        {
            return;
        }
        Rolling = true;
        rollStart = Time.time;
        TORVEVIK.UnityToolkit.FX.TryPlayInstance(rollFx, transform);
        TORVEVIK.UnityToolkit.Vibration.VibrationManager.Vibrate(TORVEVIK.UnityToolkit.Vibration.VibrationManager.VibrationType.SMALL);
    }

    private void UpdateRoll()
    {
        if (Rolling)
        {
            float delta = Time.time - rollStart;
            if (delta > barrelRollTime)
            {
                Rolling = false;
                actualRotateY = rotateY;
            }
            else
            {
                // The angle sweeps 0 to 360 over barrelRollTime: with 1 second, 0.25 seconds in
                // gives 90 degrees; afterwards it returns to the steered angle.
                actualRotateY = Mathf.Lerp(0, 360, delta / barrelRollTime);
            }
        }
        else
        {
            actualRotateY = rotateY;
        }
    }

    /// <summary>
    /// Expects 0-to-1 screen fractions, which Lerp clamps; blowRatio is 0 at the center and 1 at
    /// either edge, so x 0.25 gives 0.5.
    /// </summary>
    public void Rotate(Vector2 mousPos)
    {
        rotateY = Mathf.Lerp(CoreDef.blowMinVisualAngleY, CoreDef.blowMaxVisualAngleY, mousPos.x);
        rotateX = Mathf.Lerp(CoreDef.blowMinAngleX, CoreDef.blowMaxAngleX, mousPos.y);
        blowRatio = Mathf.Abs(Mathf.Lerp(-1, 1, mousPos.x));
    }
    float rotateY;
    float rotateX;
    float blowRatio;

    public void Blow()
    {
        Vector3 actualForward = GetActualForwardDir();
        if (Blowing)
        {
            // Only the sign of rotateY picks between the two configured yaw angles; blowRatio sets
            // the strength.
            float blowAngleY = rotateY < 0 ? CoreDef.blowMinAngleY : CoreDef.blowMaxAngleY;
            // Yaws around the outward axis, then pitches by rotateX around the plane's right.
            actualForward = Quaternion.AngleAxis(blowAngleY, -GetGravityDir()) * actualForward;
            actualForward = Quaternion.AngleAxis(rotateX, transform.right) * actualForward;
            blowForce = actualForward * CoreDef.blowForce * blowRatio;
            body.AddForce(blowForce);
        }
    }
    /// <summary>
    /// Any collision ends the flight: physics stops, Collided stays true until Reset, listeners are
    /// told and the crash effect is oriented away from the center.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        Collided = true;
        body.velocity = Vector3.zero;
        body.isKinematic = true;
        Blowing = false;
        perfectParticules.Stop();
        onCollided.Invoke();
        TORVEVIK.UnityToolkit.FX crashFxInstance = crashFx.PlayInstance(transform);
        crashFxInstance.transform.up = -GetGravityDir();
    }

    public void PlayBestScoreFx()
    {
        TORVEVIK.UnityToolkit.FX crashFxInstance = crashBestFx.PlayInstance(transform);
        crashFxInstance.transform.up = -GetGravityDir();
    }

    Vector3 gravityForce;
    Vector3 forwardForce;
    /// <summary>
    /// Draws the forces from the last physics step as lines from the plane.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawLine(transform.position, transform.position + gravityForce);

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + forwardForce);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + blowForce);
    }
    Vector3 blowForce;
    float forwardForceRemainingDuration;
}
