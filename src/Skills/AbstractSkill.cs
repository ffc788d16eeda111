/*
 * Base class for player skills: it handles the charge cost, an optional cast delay and a recast
 * cooldown, and subclasses supply the timings and the effect. Execute refuses while either timer
 * runs or the charge is short, then deducts the charge and either applies the effect at once or
 * stores the target and starts the cast timer. UpdateFrame must run every frame with the elapsed
 * time; it fires a pending cast when its timer ends and counts the recast down to zero. Cancel
 * drops a pending cast, but the charge already paid stays spent.
 */
using System;
using UnityEngine;
using Assets.Scripts.Characters;

namespace Assets.Scripts.Skills
{
	public abstract class AbstractSkill
	{
        public float RemainCastTime{get;private set;}
        public float RemainRecastTime{get;private set;}
        public Vector3 TargetPosition{get;private set;}

        public abstract String ICON_SPRITE_NAME { get; }

        public abstract float RecastTime { get; }
        public abstract float CastTime { get; }
        public abstract float CoolTime { get; }
        public abstract float ChargeDrain { get; }

        public bool UpdateFrame(float delta,MainSceneController controller)
        {
            // When a cast finishes, the method returns before the recast block, so that cooldown
            // only starts counting down on the next frame.
            if( 0 < RemainCastTime )
            {
                RemainCastTime -= delta;
                if(RemainCastTime <= 0)
                {
                    ExecuteSkill(controller,TargetPosition);
                    RemainCastTime = 0;
                    RemainRecastTime = RecastTime;
                    return true;
                }
            }

            if( 0 < RemainRecastTime )
            {
                RemainRecastTime -= delta;
                if(RemainRecastTime < 0)
                {
                    RemainRecastTime = 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the effect is applied immediately. Starting a cast returns false,
        /// and UpdateFrame reports its completion later.
        /// </summary>
        public bool Execute(MainSceneController controller,Vector3 pos)
        {
            if(0 < RemainRecastTime || 0 < RemainCastTime)
            {
                return false;
            }
            var field = controller._field;
            var player = field.Player;

            if(player.CurrentCharge < ChargeDrain)
            {
                return false;
            }

            player.CurrentCharge -= ChargeDrain;

            // With a cast time, the effect is deferred to UpdateFrame, which uses TargetPosition.
            if(0 < CastTime)
            {
                TargetPosition = pos;
                CastSkill(controller,pos);
                RemainCastTime = CastTime;
                return false;
            }
            else
            {
                ExecuteSkill(controller,pos);
                RemainRecastTime = RecastTime;
                return true;
            }
        }

        public bool Cancel(MainSceneController controller)
        {
            if(0 < RemainCastTime)
            {
                CancelSkill(controller);
                RemainCastTime = 0;
                TargetPosition = Vector3.zero;
                return true;
            }
            return false;
        }

        protected virtual void CancelSkill(MainSceneController controller)
        {
        }

        protected virtual void CastSkill(MainSceneController controller,Vector3 position)
        {
        }


        protected abstract void ExecuteSkill(MainSceneController controller,Vector3 position);
	}
}
