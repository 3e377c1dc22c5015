/*
 * Tracks per-achievement progress in subclass-provided AchievementsData, keyed by id. Subclasses
 * subscribe to game events in ListenToEvents and call IncrementType or SetType, which update every
 * definition with a matching condition, cap progress at targetCount and save once. The update that
 * reaches the target fires onAchievementDone and reports 100 percent to the optional social
 * provider; finished entries are never changed again. After the provider loads, all finished
 * entries are reported again.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace TORVEVIK.UnityToolkit.Achievements
{
    public abstract class AchievementsControllerBase<
        AchievementsDefType, 
        AchievementDefType, 
        ConditionType> : MonoBehaviour
        
        where AchievementsDefType : AchievementsDef<AchievementDefType, ConditionType>
        where AchievementDefType : AchievementDef<ConditionType>
        where ConditionType : struct
    {
        [Serializable]
        public class OnAchievementDone : UnityEngine.Events.UnityEvent<AchievementDefType> { }
        [SerializeField]
        private AchievementsDefType definition;
        //unserialize so that it is not saved
        [NonSerialized]
        public OnAchievementDone onAchievementDone = new OnAchievementDone();
        /// <summary>
        /// Optional; when null, progress is still tracked but nothing is reported.
        /// </summary>
        [SerializeField]
        private ISocialAchievementsProvider socialProvider;

        protected abstract AchievementsData GetAchievementsData();
        protected abstract void SaveAchievementsData();

        /// <summary>
        /// ListenToEvents runs right after requesting the load, without waiting for it.
        /// </summary>
        private void Start()
        {
            if (socialProvider != null)
            {
                socialProvider.Load(OnSocialAchievementsLoaded);
            }
            ListenToEvents();
        }

        private void OnSocialAchievementsLoaded()
        {
            if (Application.isEditor)
            {
                CreateSocialAchievements();
            }
            ReportAll();
        }

        protected abstract void ListenToEvents();

        /// <summary>
        /// Linear search returning the first state with the id; with create false a missing id
        /// yields null, otherwise a fresh state with progress 0 is added.
        /// </summary>
        private AchievementState GetState(AchievementDefType ach, bool create)
        {
            AchievementsData dataAchs = GetAchievementsData();
            AchievementState achievementState = dataAchs.states.Find(achSt => achSt.id == ach.id);
            if (achievementState == null && create)
            {
                achievementState = new AchievementState();
                achievementState.id = ach.id;
                dataAchs.states.Add(achievementState);
            }
            return achievementState;
        }
        protected void IncrementType(ConditionType type, int incCount)
        {
            foreach (AchievementDefType ach in definition.achievements)
            {
                if (ach.conditionType.Equals(type))
                {
                    Increment(ach, incCount);
                }
            }
            // Saves after the loop, even when no definition matched.
            SaveAchievementsData();
        }

        private bool IsDone(AchievementDefType def, AchievementState state)
        {
            return state.progress >= def.targetCount;
        }

        private void Increment(AchievementDefType ach, int inc)
        {
            var achState = GetState(ach, true);
            if (!IsDone(ach, achState))
            {
                // For example, progress 8 plus 5 with target 10 stores 10.
                achState.progress = Mathf.Min(achState.progress + inc, ach.targetCount);
                CheckDone(ach, achState);
            }
        }

        /// <summary>
        /// Sets an absolute value, so an unfinished achievement can go down: progress 7 set to 3
        /// becomes 3.
        /// </summary>
        public void SetType(ConditionType type, int newValue)
        {
            foreach (AchievementDefType ach in definition.achievements)
            {
                if (ach.conditionType.Equals(type))
                {
                    Set(ach, newValue);
                }
            }
            SaveAchievementsData();
        }
        private void Set(AchievementDefType ach, int value)
        {
            var achState = GetState(ach, true);
            if (!IsDone(ach, achState))
            {
                achState.progress = Mathf.Min(value, ach.targetCount);
                CheckDone(ach, achState);
            }
        }

        /// <summary>
        /// Finished achievements are skipped by Increment and Set, so the event fires only on the
        /// update that reaches the target.
        /// </summary>
        private void CheckDone(AchievementDefType def, AchievementState achState)
        {
            if (ReportIfDone(def, achState))
            {
                onAchievementDone.Invoke(def);
            }
        }
        private bool ReportIfDone(AchievementDefType def, AchievementState achState)
        {
            if (IsDone(def, achState))
            {
                Debug.LogFormat("Achievement {0} done", achState.id);
                if (socialProvider != null)
                {
                    socialProvider.ReportAchievement(def.platformId, 100);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only states already stored are considered; this repeats reports without firing
        /// onAchievementDone.
        /// </summary>
        private void ReportAll()
        {
            foreach (AchievementDefType ach in definition.achievements)
            {
                var achState = GetState(ach, false);
                if (achState != null)
                {
                    ReportIfDone(ach, achState);
                }
            }
        }

        private void CreateSocialAchievements()
        {
            foreach (AchievementDefType ach in definition.achievements)
            {
                IAchievement achievement = Social.CreateAchievement();
                achievement.id = ach.platformId;
            }
        }

    }
}
