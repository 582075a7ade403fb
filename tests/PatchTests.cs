/*
 * Runs the mod's StartUp initializer and checks its Harmony patches against the stub game. The
 * tests check which methods get patched and that the boots def is feet apparel. For combinations
 * of spawned, humanlike, booted, trash and home map, they check whether a pawn picks up or keeps
 * filth and whether trash is spawned. Each test builds its own Map and pawns, so no state is
 * shared between cases.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using HarmonyLib;
using RimWorld;
using Verse;
using Xunit;

namespace DustproofBoots
{
    public class PatchTests
    {
        /// <summary>
        /// The runtime runs a type initializer only once, so the patches are applied in the first
        /// test and later calls do nothing.
        /// </summary>
        public PatchTests() => RuntimeHelpers.RunClassConstructor(typeof(StartUp).TypeHandle);

        /// <summary>
        /// Boots are recognized only by their defName, and a null map leaves the pawn unspawned
        /// because Spawned checks Map.
        /// </summary>
        static Pawn MakePawn(Map map, bool humanlike, bool booted)
        {
            var pawn = new Pawn();
            pawn.RaceProps.Humanlike = humanlike;
            if (booted)
                pawn.apparel.WornApparel.Add(new Apparel { def = new ThingDef { defName = "Apparel_DustproofBoots" } });
            if (map != null)
                pawn.SpawnAt(default, map);
            return pawn;
        }

        [Fact]
        public void StartUpAppliesAllThreePatches()
        {
            // Sorting by name makes the check independent of Harmony's order while still requiring
            // exactly these three methods.
            var patched = Harmony.GetAllPatchedMethods().Select(m => m.Name).OrderBy(n => n);
            Assert.Equal(new[] { "GainFilth", "Notify_EnteredNewCell", "TryMakeFilth" }, patched);
        }

        [Fact]
        public void BootsDefIsFeetApparel()
        {
            XElement def = XDocument.Load("../../../../Defs/ThingDefs/Apparel_DustproofBoots.xml").Root.Element("ThingDef");
            Assert.Equal("Apparel_DustproofBoots", def.Element("defName").Value);
            Assert.Contains(def.Descendants("li"), li => li.Value == "Feet");
        }

        [Theory]
        [InlineData(true, true, 0)]
        [InlineData(true, false, 1)]
        [InlineData(false, true, 1)]
        public void EnteringDustyCellPicksUpDustUnlessBootedHumanlike(bool humanlike, bool booted, int carried)
        {
            var map = new Map();
            new Filth().SpawnAt(default, map);
            Pawn pawn = MakePawn(map, humanlike, booted);
            pawn.filth.Notify_EnteredNewCell();
            Assert.Equal(carried, pawn.filth.carriedFilth.Count);
        }

        /// <summary>
        /// A count of 2 is the filth added before the call plus the one GainFilth adds; only a
        /// spawned, booted humanlike ends empty, and Assert.Same requires that the same list is
        /// emptied in place.
        /// </summary>
        [Theory]
        [InlineData(true, true, true, 0)]
        [InlineData(true, true, false, 2)]
        [InlineData(true, false, true, 2)]
        [InlineData(false, true, true, 2)]
        public void GainingFilthEmptiesCarriedFilthOfSpawnedBootedHumanlike(bool spawned, bool humanlike, bool booted, int carried)
        {
            Pawn pawn = MakePawn(spawned ? new Map() : null, humanlike, booted);
            var list = pawn.filth.carriedFilth;
            list.Add(new Filth());
            pawn.filth.GainFilth(null, null);
            Assert.Same(list, pawn.filth.carriedFilth);
            Assert.Equal(carried, list.Count);
        }

        [Theory]
        [InlineData(true, true, true, true)]
        [InlineData(false, true, true, true)]
        [InlineData(true, false, true, true)]
        [InlineData(true, true, false, true)]
        [InlineData(true, true, true, false)]
        public void NoDecayTrashUnderBootedHumanlikeOnHomeMap(bool trash, bool home, bool humanlike, bool booted)
        {
            var map = new Map { IsPlayerHome = home };
            MakePawn(map, humanlike, booted);
            ThingDef filthDef = trash ? ThingDefOf.Filth_Trash : new ThingDef();
            FilthMaker.TryMakeFilth(default, map, filthDef);
            Assert.Equal(!(trash && home && humanlike && booted), map.thingGrid.ThingsAt(default).Any(t => t.def == filthDef));
        }
    }
}
