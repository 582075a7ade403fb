// Stand-in for the game's classes, not the game: only the members that the mod and its start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RimWorld;

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute { }

    public class ThingDef { public string defName; }

    /// <summary>
    /// The game's IntVec3 also has y and z fields; here a cell is told apart by x alone.
    /// </summary>
    public struct IntVec3 { public int x; }

    public class Thing
    {
        public ThingDef def;
        public IntVec3 Position;
        public Map Map;
        public bool Spawned => Map != null;

        public void SpawnAt(IntVec3 c, Map map) { Position = c; Map = map; map.thingGrid.things.Add(this); }
    }

    public class RaceProperties { public bool Humanlike; }

    public class Pawn : Thing
    {
        public RaceProperties RaceProps = new RaceProperties();
        public Pawn_ApparelTracker apparel = new Pawn_ApparelTracker();
        public Pawn_FilthTracker filth;
        public Pawn() { filth = new Pawn_FilthTracker { pawn = this }; }
    }

    public class Map { public bool IsPlayerHome; public ThingGrid thingGrid = new ThingGrid(); }

    public class ThingGrid
    {
        public List<Thing> things = new List<Thing>();
        public IEnumerable<Thing> ThingsAt(IntVec3 c) => things.Where(t => t.Position.Equals(c));
    }
}

namespace RimWorld
{
    using Verse;

    public class Apparel : Thing { }

    public class Filth : Thing { }

    public enum FilthSourceFlags { None }

    public static class ThingDefOf { public static ThingDef Filth_Trash = new ThingDef(); }

    public class Pawn_ApparelTracker { public List<Apparel> WornApparel = new List<Apparel>(); }

    public class Pawn_FilthTracker
    {
        public Pawn pawn;
        public List<Filth> carriedFilth = new List<Filth>();

        // picks up the filth lying on the pawn's cell
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Notify_EnteredNewCell() => carriedFilth.AddRange(pawn.Map.thingGrid.ThingsAt(pawn.Position).OfType<Filth>());

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GainFilth(ThingDef filthDef, IEnumerable<string> sources) => carriedFilth.Add(new Filth { def = filthDef });
    }

    public static class FilthMaker
    {
        /// <summary>
        /// This stub ignores count and additionalFlags, spawns one filth and always returns true,
        /// unlike the game's method, which can fail and then returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryMakeFilth(IntVec3 c, Map map, ThingDef filthDef, int count = 1, FilthSourceFlags additionalFlags = FilthSourceFlags.None)
        {
            new Filth { def = filthDef }.SpawnAt(c, map);
            return true;
        }
    }
}
