/*
 * Loads the boots def name from the mod's XML and runs the static constructors of the mod
 * assembly's types marked StaticConstructorOnStartup, as the game would at startup. It then prints
 * how the mod changes filth pickup, filth gain and trash spawning on a home map for a booted and a
 * barefoot colonist.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse;

namespace DustproofBoots
{
    public static class Program
    {
        public static void Main()
        {
            var boots = new ThingDef { defName = XDocument.Load("Defs/ThingDefs/Apparel_DustproofBoots.xml").Descendants("defName").First().Value };
            // Only the marked types are initialized, and any patching they do must happen before
            // the pawns below touch filth.
            foreach (Type type in Assembly.LoadFrom("Assemblies/DustproofBoots.dll").GetTypes())
                if (type.IsDefined(typeof(StaticConstructorOnStartupAttribute)))
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);

            var map = new Map { IsPlayerHome = true };
            new Filth().SpawnAt(default, map);
            Pawn booted = new Pawn(), barefoot = new Pawn();
            booted.apparel.WornApparel.Add(new Apparel { def = boots });
            foreach (Pawn pawn in new[] { booted, barefoot })
            {
                pawn.RaceProps.Humanlike = true;
                pawn.SpawnAt(default, map);
                pawn.filth.Notify_EnteredNewCell();
                Console.WriteLine((pawn == booted ? "booted" : "barefoot") + " colonist enters dust, carries filth: " + pawn.filth.carriedFilth.Count);
            }

            barefoot.apparel.WornApparel.Add(new Apparel { def = boots });
            barefoot.filth.GainFilth(ThingDefOf.Filth_Trash, null);
            Console.WriteLine("it puts the boots on and gains filth, carries: " + barefoot.filth.carriedFilth.Count);

            // Both pawns stand on cell x=0 and by now both wear the boots, whereas cell x=1 holds
            // no pawn.
            Console.WriteLine("trash made under booted colonists: " + FilthMaker.TryMakeFilth(default, map, ThingDefOf.Filth_Trash));
            Console.WriteLine("trash made on empty cell: " + FilthMaker.TryMakeFilth(new IntVec3 { x = 1 }, map, ThingDefOf.Filth_Trash));
        }
    }
}
