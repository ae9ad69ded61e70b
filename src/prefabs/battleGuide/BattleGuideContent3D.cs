/*
 * Plays one unit-versus-enemy step in the scene's guide area. Refresh reads the step's two units,
 * clears what the previous step left, shows the starting counts on the HUD, then spawns each
 * side's prefab. For each side it schedules animation changes and HUD damage updates through the
 * app's promise timer. Every scheduled promise is kept so that CleanUp, run on each Refresh and on
 * disable, can cancel them and remove the spawned units.
 */
using System.Collections.Generic;
using System.Linq;
using battle;
using drataVio;
using RSG;
using scene;
using UnityEngine;
using Random = UnityEngine.Random;

namespace prefabs.battleGuide
{
    public class BattleGuideContent3D : MonoBehaviour
    {
        /*
     * creates a chapter step in 3d space
     * updates numbers in front
     * animations unit and enemy
     *
     * also self cleanup
     */

        private static float ATTACK_DELAY_MIN = 1, ATTACK_DELAY_MAX = 2;
        /// <summary>
        /// Seconds after spawning: the attack starts at 1 to 2. Losses land at 4 to 6 for a side
        /// that is wiped out, or at exactly 4 otherwise. Idle follows at 7 and cheer at 8 to 9.
        /// </summary>
        private static float DIE_DELAY_MIN = 4, DIE_DELAY_MAX = 6;
        private static float IDLE_DELAY = 7;
        private static float CHEER_DELAY_MIN = 8, CHEER_DELAY_MAX = 9;

        [SerializeField] private BattleGuideUnit[] unitPrefabs;
        [SerializeField] private BattleGuideContent2D hud;
        /// <summary>
        /// Copies of the step's units, whose num is lowered by die before the HUD shows it at
        /// damage time.
        /// </summary>
        private BattleGuideScenario.Unit _unit, _enemy;

        private readonly List<IPromise> _promises = new List<IPromise>();

        private void OnDisable()
        {
            CleanUp();
        }

        public void Refresh(BattleGuideScenario.Chapter.Step state)
        {
            _unit = state.GetUnit();
            _enemy = state.GetEnemy();
            CleanUp();

            // hud component
            hud.SetNumbers(_unit.num, _enemy.num);

            CreateUnitsWithDelayedActions(_unit, Controllers.battleGuideArea.leftPosition, BattlePartyType.OWN);
            CreateUnitsWithDelayedActions(_enemy, Controllers.battleGuideArea.rightPosition, BattlePartyType.OPPONENT);
        }

        // each unit is handled with a delay - updated hud - then animated
        private void CreateUnitsWithDelayedActions(BattleGuideScenario.Unit unit, Transform position, BattlePartyType partyType)
        {
            // Prefab names, lowercased, must equal the unit type, or First throws.
            var unitPrefab = unitPrefabs.First(e => e.name.ToLower() == unit.type);
            
            // The parameter is a copy, so only the field is lowered and the check below still sees
            // the starting count. For trooper 1 with die 1, the field drops to 0 and 1 >= 1 picks
            // the dying branch. For trooper 5 with die 1, it drops to 4 and the unit survives.
            if (unit.Equals(_unit))
                _unit.num -= _unit.die;
            else
                _enemy.num -= _enemy.die;

            var obj = Instantiate(unitPrefab, position);
            var unitController = obj.GetComponent<UnitController>();
            unitController.SetData(unit.ToModel(partyType));

            // start unit attacks after delay
            var p = App.promiseTimer.WaitFor(Random.Range(ATTACK_DELAY_MIN, ATTACK_DELAY_MAX));
            p.Then(() => obj.UpdateAnimationState(BattleGuideUnit.State.Attacks)).Done();
            _promises.Add(p);

            // if unit dies
            if (unit.die >= unit.num)
            {
                var p2 = App.promiseTimer.WaitFor(Random.Range(DIE_DELAY_MIN, DIE_DELAY_MAX));
                p2.Then(() =>
                {
                    // A side's timer reports the other side's losses, so the own unit's timer
                    // shows the enemy's die on the right.
                    TriggerDamage(!(partyType == BattlePartyType.OWN));
                    obj.UpdateAnimationState(BattleGuideUnit.State.Die);
                }).Done();
                _promises.Add(p2);
            }
            else
            {
                var p2 = App.promiseTimer.WaitFor(DIE_DELAY_MIN);
                p2.Then(() => TriggerDamage(!(partyType == BattlePartyType.OWN))).Done();
                _promises.Add(p2);

                var p3 = App.promiseTimer.WaitFor(IDLE_DELAY);
                p3.Then(() => obj.UpdateAnimationState(BattleGuideUnit.State.Idle));
                _promises.Add(p3);

                var p4 = App.promiseTimer.WaitFor(Random.Range(CHEER_DELAY_MIN, CHEER_DELAY_MAX));
                p4.Then(() => obj.UpdateAnimationState(BattleGuideUnit.State.Cheer));
                _promises.Add(p4);
            }
        }

        
        private void PrepareUnit(out UnitController uc, out BattleGuideUnit bgu, BattlePartyType partyType, BattleGuideScenario.Unit data, Transform parent)
        {
            var obj = Instantiate(unitPrefabs.First(x => x.name.ToLower() == data.type), parent);
            bgu = obj;
            uc = obj.GetComponent<UnitController>();
            uc.SetData(data.ToModel(partyType));
        }

        private void TriggerDamage(bool isLeft)
        {
            // isLeft picks which side's die is shown; both counts are refreshed together.
            var die = isLeft ? _unit.die : _enemy.die;

            hud.SetDamage(die, isLeft);
            hud.SetNumbers(_unit.num, _enemy.num);
        }

        private void CleanUp()
        {
            foreach (var promise in _promises)
                App.promiseTimer.Cancel(promise);

            _promises.Clear();

            // remove children
            ClearPosition(Controllers.battleGuideArea.leftPosition);
            ClearPosition(Controllers.battleGuideArea.rightPosition);
        }

        private void ClearPosition(Transform position)
        {
            // Only children carrying BattleGuideUnit are removed. Destroy takes effect at frame
            // end, so destroying while iterating the children is allowed.
            foreach (Transform child in position)
            {
                var unit = child.GetComponent<BattleGuideUnit>();
                if (unit)
                    Destroy(unit.gameObject);
            }
        }
    }
}
