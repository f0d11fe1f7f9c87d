/*
 * Holds achievements filled from item data, where progress, progress text and the finish check all
 * read Current; subclasses override Current, and the challenge variant reads the finished
 * challenge count.
 */
using System;
using UnityEngine;

namespace Achievement
{
    public class AchievementBase
    {
        public int ID;
        public AchievementType Type;
        public int Target;
        public string Content;

        public virtual int Current { get { return 0; } }


        public virtual float GetProgress() 
        {
            // Clamped to 0..1: Current 3 of Target 4 gives 0.75, and Target 0 gives 0.
            return Mathf.InverseLerp(0, Target, Current);
        }

        public virtual string GetProgressText()
        {
            return string.Format("{0} / {1}", Current, Target);
        }
        
        public virtual bool IsFinish()
        {
            // The base Current is 0, so a base achievement finishes only when Target is zero or
            // less.
            return Current >= Target;
        }

        public virtual void Init(AchievementItemData data)
        {
            this.ID = data.ID;
            this.Type = data.Type;
            this.Target = data.Target;
            this.Content = data.Content;
        }
    }



    public class AchievementItem_Challenge : AchievementBase
    {
     
        public override int Current { get { return ChallengeManager.FinishChallengeCount; } }
    }

}
