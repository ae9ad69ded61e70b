/*
 * Drives a guide unit's Animator from four logical states, and maps unit type names to one of six
 * base types. The 3D step player calls UpdateAnimationState on timers, and each state is turned
 * into animator parameters whose hashes are computed once.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using UnityEngine;

/**
 * animation for unit and enemy
 */

namespace prefabs.battleGuide
{
    public class BattleGuideUnit : MonoBehaviour
    {
        // animation states
        private static readonly int ANIMATOR_DIE = Animator.StringToHash("die");
        private static readonly int ANIMATOR_ATTACKING = Animator.StringToHash("isAttacking");
        private static readonly int ANIMATOR_ATTACK = Animator.StringToHash("attack");
        private static readonly int ANIMATOR_CHEER = Animator.StringToHash("cheer");

        public Animator animator;

        private static Dictionary<string, int> _animatorIds;

        /// <summary>
        /// Two names map to each base type, such as gunner to engineer and sniper to recon; any
        /// other string gives null.
        /// </summary>
        public static string FindTypeByOffenseAndDefense(string unitType)
        {
            switch (unitType)
            {
                case "trooper":
                case "trooper2":
                    return "trooper";
                case "engineer":
                case "gunner":
                    return "engineer";
                case "support":
                case "support2":
                    return "support";
                case "assault":
                case "assault2":
                    return "assault";
                case "recon":
                case "sniper":
                    return "recon";
                case "specops":
                case "response":
                    return "specops";
                default:
                    return null;
            }
        }

        public void UpdateAnimationState(State state)
        {
            switch (state)
            {
                // Attacks sets the isAttacking flag and fires the attack trigger. Idle only clears
                // that flag, while Die and Cheer each fire a trigger.
                case State.Attacks:
                    animator.SetBool(ANIMATOR_ATTACKING, true);
                    animator.SetTrigger(ANIMATOR_ATTACK);
                    break;
                case State.Die:
                    animator.SetTrigger(ANIMATOR_DIE);
                    break;
                case State.Idle:
                    animator.SetBool(ANIMATOR_ATTACKING, false);
                    break;
                case State.Cheer:
                    animator.SetTrigger(ANIMATOR_CHEER);
                    break;
                default:
                    // Values outside the four members throw.
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        public enum State
        {
            Attacks,
            Die,
            Idle,
            Cheer
        }
    }
}
