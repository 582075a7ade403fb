/*
 * Three Harmony prefixes stop filth from sticking to, or being dropped around, humanlike pawns
 * that wear apparel whose def name is "Apparel_DustproofBoots". Each prefix returns false to skip
 * the game's own method and true to let it run unchanged. The two filth-tracker prefixes read the
 * tracker's private pawn field by name. The trash prefix instead checks the pawns standing on the
 * target cell. The static constructor applies all of these patches when the game starts.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using Verse;
using RimWorld;
using System.Reflection;

namespace DustproofBoots
    {
    [HarmonyPatch(typeof(Pawn_FilthTracker))]
    [HarmonyPatch("Notify_EnteredNewCell")]
    [HarmonyPatch(new Type[] { })]
    public static class Harmony_EnteredNewCell
        // stop acquiring dust if wearing boots
    {
        public static bool Prefix(Pawn_FilthTracker __instance)
            {
                // Traverse reads the "pawn" field by its name rather than through a public member.
                var tool = Traverse.Create(__instance);
                var pawn = tool.Field("pawn").GetValue<Pawn>();
                
                // These unbraced ifs guard only the loop, so unspawned or non-humanlike pawns fall
                // through to return true.
                if (pawn.Spawned)
                    if (pawn.RaceProps.Humanlike)

                        foreach (Apparel item in pawn.apparel.WornApparel)
                            {
                                // Items are matched by def name string, and the first matching
                                // worn item is enough to skip the original method.
                                if (item.def.defName == "Apparel_DustproofBoots")
                                     {
                                     return false; // stop
                                     }
                            }
                return true; // otherwise continue
                
                 }

            }
    

    [HarmonyPatch(typeof(Pawn_FilthTracker))]
    [HarmonyPatch("GainFilth")]
    [HarmonyPatch(new Type[] {typeof(ThingDef), typeof(IEnumerable<string>)})]
    public static class Harmony_GainFilth
        // stop gaining filth if wearing boots (sliding on ice, slop, drugs)
    {
        public static bool Prefix(Pawn_FilthTracker __instance)
        {
            var tool = Traverse.Create(__instance);
            var pawn = tool.Field("pawn").GetValue<Pawn>();
            
            if (pawn.Spawned)
                if (pawn.RaceProps.Humanlike)

                     { 
                    foreach (Apparel item in pawn.apparel.WornApparel)
                        {
                         if (item.def.defName == "Apparel_DustproofBoots")

                               {
                                // Before skipping GainFilth, the filth the pawn already carries is
                                // emptied, so booted pawns shed earlier filth too.
                                var list = tool.Field("carriedFilth").GetValue<List<Filth>>();
                                list.Clear();
                                tool.Field("carriedFilth").SetValue(list);
                                return false; // stop
                                   }
                }
                     }
            return true; // otherwise continue

        }
    }

    [HarmonyPatch(typeof(FilthMaker))]
    [HarmonyPatch("TryMakeFilth")]
    [HarmonyPatch(new Type[] { typeof(IntVec3), typeof(Map), typeof(ThingDef), typeof(int), typeof(FilthSourceFlags) })]
    public static class Harmony_DropTrashNotify
        // stop decay-dropped trash if there is a pawn wearing dustproof boots on the same cell
    {
        public static bool Prefix(IntVec3 c, Map map, ThingDef filthDef, int count = 1, FilthSourceFlags additionalFlags = FilthSourceFlags.None)
        {
            // Only trash is handled here; every other filth def reaches the original TryMakeFilth.
            if (filthDef != null && filthDef == ThingDefOf.Filth_Trash)
            {
                // decay-dropped trash, check if there's a pawn wearing boots on the same spot
                if (map != null && map.IsPlayerHome)
                   
                    foreach (Thing thing in map.thingGrid.ThingsAt(c))
                    {
                        // Any booted humanlike pawn standing on cell c blocks the trash, but this
                        // check runs only on player home maps.
                        if (thing is Pawn pawn && pawn.RaceProps.Humanlike)
                        {
                            foreach (Apparel item in pawn.apparel.WornApparel)
                            {
                                if (item.def.defName == "Apparel_DustproofBoots")
                                {
                                    return false; // stop                                
                                }
                            }
                        }
                    }
                   
            }
                return true; // otherwise continue   
        }
    }
    [StaticConstructorOnStartup]
    public static class StartUp
        // Initialize Harmony
    {
        static StartUp()
        {
            var harmony = new Harmony("DustproofBoots.CysaTro");
            // PatchAll finds every HarmonyPatch-marked class in this assembly, so the three
            // prefixes above are applied here.
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }
        
    }
}
