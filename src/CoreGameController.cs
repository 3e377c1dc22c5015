/*
 * Runs one round of the game. Reset rebuilds pooled target zones, wind zones and a balloon, places
 * the plane at the spawn point and resets the camera, scorer and world. Before launch, Update
 * swings the launch force bar and aims the plane, and input either launches through Go or, once
 * started, steers and toggles blowing, whose time FixedUpdate drains. Reaching a target or balloon
 * releases its zone, raises an event, places a wind zone there and plays the camera's unlock
 * animation. Update ends the round when the plane reports a collision. Time.timeScale is set here,
 * by the pause callbacks and by the camera.
 */
using System.Collections.Generic;
using TORVEVIK.UnityToolkit;
using TORVEVIK.UnityToolkit.Vibration;
using UnityEngine;
using UnityEngine.Events;
using TORVEVIK.UnityToolkit.Pooling;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class CoreGameController : MonoBehaviour
{
    public PauseController pauseController;
    
    [SerializeField] public CoreGameDef def;
    [SerializeField] public CamFollower cam;
    [SerializeField] public Transform instanceCont;
    [SerializeField] public Transform spawnPoint;
    [SerializeField] public Transform launchDirection;
    [SerializeField] public Transform launchArrow;
    [SerializeField] public Transform launchForce;
    [SerializeField] public World world;
    [SerializeField] public Plane plane;
    [SerializeField] public Animator dudeAnimator;
    [SerializeField] public DistanceScorer distanceScorer;



    [SerializeField] public TargetCollider targetZonePrefab;
    [SerializeField] public LocalWind windZonePrefab;
    /// <summary>
    /// Replaced in Awake by every TargetPos found under this object.
    /// </summary>
    [SerializeField] public TargetPos[] targets;
    [SerializeField] private float minLaunchForceScreenRadius;
    [SerializeField] private float maxLaunchForceScreenRadius;
    [SerializeField] private float launchZPlane;
    [SerializeField] private TargetPos balloonPrefab;
    [SerializeField] private float balloonMinAltitude;
    [SerializeField] private float balloonMaxAltitude;
    /// <summary>
    /// Multiplies the force of the wind zone spawned where a balloon was reached.
    /// </summary>
    [SerializeField] private float balloonForceRatio = 1;

    [Header("Events")]
    [HideInInspector] public TargetReachedEvent OnReachTarget = new TargetReachedEvent();
    [HideInInspector] public TargetReachedEvent OnReachBalloon = new TargetReachedEvent();
    [HideInInspector] public UnityEvent OnGameEnded;
    [HideInInspector] public UnityEvent onGameStarted;
    [HideInInspector] public UnityEvent onPerfectLaunch;

    private float timeStart = 0;
    private float timeEnd = 0;

    //aiming
    private Vector2 downPos;
    private Vector3 launchAngle = Vector3.zero;
    private float totalForce = 0;
    
    /// <summary>
    /// Distance times distanceToScore, truncated: 123.7 at a factor of 2 gives 247. It is 0 before
    /// launch.
    /// </summary>
    public int Score
    {
        get
        {
            if (!Started)
                return 0;
            return (int)(distanceScorer.Distance * def.distanceToScore);
        }
    }

    public bool TimeStarted { get; private set; }
    public bool Started { get; private set; }
    public bool GameOver { get; private set; }
    public float BlowRemainingTime { get; private set; }
    public float BlowMaxTime { get; private set; }
    public bool Aiming { get; private set; }
    public bool HasTurned { get; private set; }
    public bool PerfectLaunch { get; private set; }
    /// <summary>
    /// Frozen at end minus start once the game is over, 0 before launch, otherwise counts up from
    /// the launch time.
    /// </summary>
    public float GameTime
    {
        get
        {
            if (GameOver)
                return timeEnd - timeStart;
            if (!TimeStarted)
                return 0;
            return Time.time - timeStart;
        }
    }

    public LevelsHandler CurrentLevels { get; private set; }
    public float LaunchForceRatio { get; private set; }

    private void Awake()
    {
        targets = GetComponentsInChildren<TargetPos>();
    }

    public void Start()
    {
        pauseController.onGamePaused.AddListener(OnGamePaused);
        pauseController.onGameResumed.AddListener(OnGameResumed);
    }

    public void Quit()
    {
        pauseController.StopGame();
    }

    public bool Playable()
    {
        return !GameOver && !pauseController.Paused;
    }

    private void OnGamePaused()
    {
        Time.timeScale = 0;
    }

    private void OnGameResumed()
    {
        Time.timeScale = 1;
    }

    public void Clean()
    {
        // Pooled children are released first, then each remaining direct child of the container.
        PoolsManager.ReleaseAllPooledChildren(instanceCont);
        
        foreach (Transform child in instanceCont)
            PoolsManager.ReleaseObject(child.gameObject);
    }

    public void ChangeLevels(LevelsHandler levels)
    {
        // Levels can only change before launch, so a flight keeps the levels it started with.
        if(!Started)
            CurrentLevels = levels;
    }
    
    public void Reset(LevelsHandler levels, List<string> unlockedTargets)
    {
        CurrentLevels = levels;
        
        GameOver = false;
        Started = false;
        TimeStarted = false;
        Aiming = false;
        PerfectLaunch = false;

        // Clean runs before the targets and balloon are rebuilt so zones from the previous round
        // do not stay in the container.
        Clean();
        Time.timeScale = 1;
        RefreshLaunchDirection(Vector2.zero);

        InitTargets(unlockedTargets);
        InitBalloon();

        dudeAnimator.SetTrigger("idle");
        dudeAnimator.SetTrigger("charge");

        //launch animation
        Aiming = true;
        plane.transform.position = spawnPoint.position;
        plane.transform.rotation = spawnPoint.rotation;

        plane.Reset(def);
        cam.Reset();
        distanceScorer.Reset(def);
        world.Reset();
        
        HasTurned = false;

        // Blow time for the round comes from the current blow level.
        BlowMaxTime = CurrentLevels.BlowLevel.levelDef.blowTime;
        BlowRemainingTime = BlowMaxTime;
    }

    public void InitTargets(List<string> unlockedTargets)
    {
        foreach (TargetPos target in targets)
        {
            // Targets not yet unlocked get a collider zone to be reached; unlocked ones only get
            // their wind zone.
            if (!unlockedTargets.Contains(target.name))
            {
                TargetCollider zone = PoolsManager.InstantiatePrefab(this.targetZonePrefab, instanceCont);
                // The lambda captures this zone so the handler knows which one fired.
                zone.OnReached.AddListener(delegate { OnTargetReached(zone); });
                zone.Setup(target);
                zone.gameObject.SetActive(true);
            }
            else
            {
                InstanciateTargetWind(target);
            }
        }
    }

    public void InitBalloon()
    {
        TargetPos balloon = PoolsManager.InstantiatePrefab(this.balloonPrefab, instanceCont);
        // A random direction scaled to ground height plus a random altitude: groundHeight 100 and
        // a range of 10 to 30 puts the balloon 110 to 130 from the world centre.
        balloon.transform.position = world.transform.position + Random.onUnitSphere * (def.groundHeight + Random.Range(balloonMinAltitude, balloonMaxAltitude));
        // Points the balloon's up away from the world centre.
        balloon.transform.up = balloon.transform.position - world.transform.position;
        balloon.gameObject.SetActive(true);
        
        TargetCollider zone = PoolsManager.InstantiatePrefab(this.targetZonePrefab, instanceCont);
        zone.OnReached.AddListener(delegate { OnBalloonReached(zone); });
        zone.Setup(balloon);
        zone.gameObject.SetActive(true);
    }
    
    private void OnBalloonReached(TargetCollider balloonCollider)
    {
        Debug.Log("Balloon reached");
        
        TargetPos balloon = balloonCollider.pos;
        PoolsManager.ReleaseObject(balloonCollider.gameObject);
        
        OnReachBalloon.Invoke(balloon);
        InstanciateTargetWind(balloon, balloonForceRatio);
        
        cam.ShowUnlockTarget(balloon);
    }
    
    private void InstanciateTargetWind(TargetPos target, float forceRatio = 1)
    {
        LocalWind wind = PoolsManager.InstantiatePrefab(this.windZonePrefab, instanceCont);
        TargetCollider.Align(wind.transform, target);
        wind.transform.localScale = Vector3.one;
        wind.gameObject.SetActive(true);
        // Scales the wind zone's force after it is placed and activated; ordinary targets use the
        // default factor of 1.
        wind.force *= forceRatio;
    }

    private void OnTargetReached(TargetCollider zone)
    {
        TargetPos target = zone.pos;
        PoolsManager.ReleaseObject(zone.gameObject);
        
        OnReachTarget.Invoke(target);
        InstanciateTargetWind(target);
        
        cam.ShowUnlockTarget(target);
    }

    public void Go()
    {
        if (Started)
            return;
        
        // A force ratio of 0 means the bar is at rest or aiming is off, so no launch happens.
        if (LaunchForceRatio <= 0)
            return;
        
        Time.timeScale = 1;
        timeStart = Time.time;
        TimeStarted = true;
        
        // Example: min 0.5, max 1.5 and a bar at 0.8 give 1.3; if that reaches
        // perfectLaunchMinRatio the launch is perfect and the plane gets
        // perfectLaunchOverrideRatio instead.
        float finalForceRatio = Mathf.Lerp(def.launchForceRatioMin, def.launchForceRatioMax, LaunchForceRatio);
        PerfectLaunch = (finalForceRatio >= def.perfectLaunchMinRatio);
        
        onGameStarted.Invoke();
        Started = true;

        pauseController.StartGame();
        if (PerfectLaunch)
        {
            VibrationManager.Vibrate(VibrationManager.VibrationType.BIG);
            onPerfectLaunch.Invoke();
            finalForceRatio = def.perfectLaunchOverrideRatio;
        }

        plane.Go(CurrentLevels, launchDirection.transform.rotation, finalForceRatio, PerfectLaunch);
        dudeAnimator.SetTrigger("launch");
    }

    public void DownAction(Vector2 mousPos)
    {
        Aiming = true;
        
        // Before launch a press fires at once with the force the bar shows at that moment; Aiming
        // is then cleared either way.
        if (!Started)
        {
            Go();
            Aiming = false;
        }
        else
        {
            plane.Blowing = true;
        }

        downPos = mousPos;
    }

    public void StayAction(Vector2 mousPos)
    {
        if (Started)
        {
            Vector2 delta = mousPos - downPos;
            // The drag since the press is shifted by 0.5 on both axes before being handed to the
            // plane, so no drag gives (0.5, 0.5).
            delta.x += 0.5f;
            delta.y += 0.5f;

            plane.Rotate(delta);
            // Only steering after the plane itself has started counts as a turn.
            if(plane.Started)
                HasTurned = true;
        }
        else
        {
        }
    }

    public void UpAction(Vector2 mousPos)
    {
        if (Started)
        {
            if (plane.Blowing)
            {
                plane.Blowing = false;
            }
        }
        //game not started
        else if (Aiming)
        {
            RefreshLaunchDirectionMousePos(mousPos);
            Go();
        }

        Aiming = false;
    }

    public void FixedUpdate()
    {
        if (plane.Blowing)
        {
            if (BlowRemainingTime > 0)
            {
                // Time.deltaTime inside FixedUpdate is the fixed step. Blowing is switched off on
                // the first step after the time runs out, so the remainder may end slightly below
                // 0.
                BlowRemainingTime -= Time.deltaTime;
            }
            else
            {
                plane.Blowing = false;
            }
        }
    }

    public void Update()
    {
        if (pauseController.Paused)
            return;

        if (GameOver)
            return;

        if (!Started)
        {
            UpdateLaunchForce();
            plane.UpdateLaunchDirection(launchDirection.transform.rotation);
        }
        else
        {
            // The GameOver check above makes EndGame run once per round.
            if (plane.Collided)
                EndGame ();
        }
    }

    private void EndGame()
    {
        GameOver = true;
        timeEnd = Time.time;
        OnGameEnded.Invoke();
    }

    public void Blow()
    {
        plane.Blow();
    }

    private float GetLaunchForce()
    {
        // totalForce keeps growing and is not cleared by Reset. PingPong maps it to 0→1→0, each
        // way taking launchForceMoveDuration: with 0.5 s, a value of 1.3 gives 0.7.
        totalForce += Time.deltaTime / def.launchForceMoveDuration;

        if (Aiming)
        {
            return Mathf.PingPong(totalForce, 1);
        }
        else
        {
            return 0;
        }
    }

    private void UpdateLaunchForce()
    {
        LaunchForceRatio = GetLaunchForce();
        // The force bar shows the ratio as its vertical scale.
        launchForce.localScale = new Vector3(1, LaunchForceRatio, 1);
    }

    private void RefreshLaunchDirectionMousePos (Vector2 lastPos)
    {
        Vector2 delta = lastPos - downPos;
        RefreshLaunchDirection(delta);
    }

    private void RefreshLaunchDirection(Vector2 delta)
    {
        // Horizontal drag is clamped to ±0.5 and doubled into ±yLaunchAngleMax: a drag of 0.25
        // with a maximum of 30 gives a 15 degree yaw. The x and z angles stay 0.
        launchAngle.y = Mathf.Clamp(delta.x, -.5f, .5f) * def.yLaunchAngleMax * 2;
        launchDirection.localRotation = Quaternion.Euler(launchAngle);
    }

    public enum EndReason
    {
        WIN,
        LOSE_WRONG_COLOR,
        LOSE_TIMEOUT
    }
    
    /// <summary>
    /// UnityEvent that carries the TargetPos that was reached.
    /// </summary>
    public class TargetReachedEvent : UnityEvent<TargetPos>
    {
        
    }
} 
