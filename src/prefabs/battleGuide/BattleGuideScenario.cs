/*
 * Holds the fixed script of the battle guide as a static table of chapters. Each chapter has a
 * class (unit or building), a type and an ordered list of steps. A step either pits a unit against
 * an enemy, which the 3D view plays out, or names a flat guide screen. The text of a step is a key
 * passed to the i18n lookup. FindChapter looks a chapter up by type alone.
 */
using System;
using System.Linq;
using battle;

namespace prefabs.battleGuide
{
    /// <summary>
    /// basically the scenario of the battle guide
    /// </summary>
    public static class BattleGuideScenario
    {
        public static Chapter FindChapter(string type)
        {
            // First throws if no chapter has the type, and the class is not checked.
            return chapters.First(e => e.type == type);
        }

        /// <summary>
        /// Unit arguments are type, starting count and how many die. The booster and skins screens
        /// appear in more than one chapter.
        /// </summary>
        private static Chapter[] chapters = new[]
        {
            new Chapter("unit", "trooper", new[]
            {
                new Chapter.Step(new Unit("trooper", 1, 1), new Unit("trooper", 1, 1), "battleGuide.trooper.text1"),
                new Chapter.Step(new Unit("trooper", 5, 1), new Unit("trooper", 1, 1), "battleGuide.trooper.text2"),
                new Chapter.Step("trooper3", "battleGuide.trooper.text3")
            }),
            new Chapter("unit", "engineer", new[]
            {
                new Chapter.Step(new Unit("engineer", 1, 0), new Unit("trooper", 5, 5), "battleGuide.engineer.text1"),
                new Chapter.Step(new Unit("engineer", 1, 1), new Unit("trooper", 10, 5), "battleGuide.engineer.text2"),
                new Chapter.Step("engineer3", "battleGuide.engineer.text3")
            }),
            new Chapter("unit", "support", new[]
            {
                new Chapter.Step(new Unit("support", 1, 0), new Unit("engineer", 5, 5), "battleGuide.support.text1"),
                new Chapter.Step(new Unit("support", 1, 0), new Unit("trooper", 2, 2), "battleGuide.support.text2"),
                new Chapter.Step("support3", "battleGuide.support.text3")
            }),
            new Chapter("unit", "assault", new[]
            {
                new Chapter.Step(new Unit("assault", 1, 0), new Unit("support", 5, 5), "battleGuide.assault.text1"),
                new Chapter.Step("assault2", "battleGuide.assault.text2"),
                new Chapter.Step("assault3", "battleGuide.assault.text3")
            }),
            new Chapter("unit", "recon", new[]
            {
                new Chapter.Step(new Unit("recon", 1, 0), new Unit("assault", 5, 5), "battleGuide.recon.text1"),
                new Chapter.Step("recon2", "battleGuide.recon.text2"),
                new Chapter.Step("booster", "battleGuide.boosterText")
            }),
            new Chapter("unit", "specops", new[]
            {
                new Chapter.Step(new Unit("specops", 1, 0), new Unit("recon", 5, 5), "battleGuide.specops.text1"),
                new Chapter.Step("specops2", "battleGuide.specops.text2"),
                new Chapter.Step("skins", "battleGuide.skinsText")
            }),
            new Chapter("building", "trainingGrounds", new[]
            {
                new Chapter.Step("trainingGrounds1", "battleGuide.trainingGrounds.text1"),
                new Chapter.Step("trainingGrounds2", "battleGuide.trainingGrounds.text2"),
                new Chapter.Step("trainingGrounds3", "battleGuide.trainingGrounds.text3"),
                new Chapter.Step("booster", "battleGuide.boosterText"),
                new Chapter.Step("skins", "battleGuide.skinsText"),
            }),
        };

        public struct Chapter
        {
            public readonly string clazz;
            public readonly string type;
            public readonly Step[] steps;

            public Chapter(string clazz, string type, Step[] steps)
            {
                this.clazz = clazz;
                this.type = type;
                this.steps = steps;
            }

            public struct Step
            {
                public readonly string screen;
                private readonly Unit? unit;
                private readonly Unit? enemy;
                public readonly string text;

                /// <summary>
                /// A flat step has no units, so Is3D is false and GetUnit throws.
                /// </summary>
                public Step(string screen, string text)
                {
                    this.screen = screen;
                    unit = null;
                    enemy = null;
                    this.text = text;
                }

                /// <summary>
                /// In a unit step the screen stays null, which the guide screens treat as hiding
                /// every screen.
                /// </summary>
                public Step(Unit unit, Unit enemy, string text)
                {
                    screen = null;
                    this.unit = unit;
                    this.enemy = enemy;
                    this.text = text;
                }

                /// <summary>
                /// Each constructor sets both units or neither, so this is true exactly for steps
                /// built with units.
                /// </summary>
                public bool Is3D => unit.HasValue && enemy.HasValue;

                /// <summary>
                /// Returns a copy of the struct, so lowering num on the result leaves this table
                /// unchanged for the next Refresh.
                /// </summary>
                public Unit GetUnit()
                {
                    if (unit.HasValue) return unit.Value;
                    throw new NullReferenceException("BattleGuide unit is null");
                }

                public Unit GetEnemy()
                {
                    if (enemy.HasValue) return enemy.Value;
                    throw new NullReferenceException("BattleGuide enemy is null");
                }

                /// <summary>
                /// Total losses of both sides, such as 1 + 1 = 2 for the first trooper step. It
                /// throws on flat steps.
                /// </summary>
                public int GetSumDie()
                {
                    return GetUnit().die + GetEnemy().die;
                }
            }
        }

        /// <summary>
        /// A value type with a mutable num, so each copy keeps its own count while type and die
        /// stay fixed.
        /// </summary>
        public struct Unit
        {
            public readonly string type;
            public int num;
            public readonly int die;

            public Unit(string type, int num, int die)
            {
                this.type = type;
                this.num = num;
                this.die = die;
            }

            /// <summary>
            /// Uses num as it stands on this copy at the time of the call.
            /// </summary>
            public UnitModel ToModel(BattlePartyType partyType)
            {
                return new UnitModel(partyType, type, num);
            }
        }
    }
}
