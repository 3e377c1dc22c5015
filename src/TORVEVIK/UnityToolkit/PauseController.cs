using UnityEngine;
using UnityEngine.Events;

namespace TORVEVIK.UnityToolkit
{
    /// <summary>
    /// Pauses a running game and resumes it after a countdown in unscaled time.
    /// </summary>
    public class PauseController : MonoBehaviour
    {
        public UnityEvent onGamePaused = new UnityEvent();
        public UnityEvent onGameResuming = new UnityEvent();
        public UnityEvent onGameResumed = new UnityEvent();

        [SerializeField]
        private float resumeDuration = 3;

        private bool running;

        public bool Paused { get; private set; }
        public bool Resuming { get; private set; }
        public float ResumingRemainingTime { get; private set; }

        public void StartGame()
        {
            running = true;
        }

        public void StopGame()
        {
            running = false;
            Paused = false;
            Resuming = false;
        }

        public void Pause()
        {
            if (running && !Paused)
            {
                Paused = true;
                onGamePaused.Invoke();
            }
        }

        public void Resume()
        {
            if (Paused && !Resuming)
            {
                Resuming = true;
                ResumingRemainingTime = resumeDuration;
                onGameResuming.Invoke();
            }
        }

        private void Update()
        {
            if (!Resuming)
            {
                return;
            }
            ResumingRemainingTime -= Time.unscaledDeltaTime;
            if (ResumingRemainingTime <= 0)
            {
                ResumingRemainingTime = 0;
                Resuming = false;
                Paused = false;
                onGameResumed.Invoke();
            }
        }
    }
}
