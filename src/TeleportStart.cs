/*
 * Sends the player back to the dungeon's starting room. Once Base.isReady() passes, it logs each
 * global teleporter's name and reads MapController's private static m_instance by reflection. It
 * then queues an action that runs the map's room-teleport coroutine on WorldBuilder's instance,
 * using the starting room's biome and grid points. Success is returned as soon as the action is
 * queued, before the teleport itself happens.
 */
using System.Reflection;
using System.Collections.Generic;
using MelonLoader;
using UnityEngine;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// This test effect will teleport the player back to the starting room of the dungeon.
    /// </summary>
    [MLCC_EffectData(ID = "teleportentrance", Name = "Teleport to Entrance", Description = "Teleport the player back to the entrance of the dungeon!", Morality = Morality.BAD, Price = 50)]
    class TeleportStart : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;
            MapController mc;


            List<GlobalTeleporterController> l = MapController.TeleporterList;
            foreach (GlobalTeleporterController go in l) {
                Logger.Msg("Tele: " + go.name);
            }

            // GetField returns null when no static non-public field with this name exists, and
            // GetValue(null) reads a static field without a target object.
            FieldInfo field = typeof(MapController).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic);

            mc = (MapController)field.GetValue(null);

            EffectProcessing.ActionQueue.Enqueue(() => {

                FieldInfo mapRoomEntryDictInfo = mc.GetType().GetField("m_mapRoomEntryDict", BindingFlags.Instance | BindingFlags.NonPublic);
                Dictionary<BiomeType, Dictionary<int, MapRoomEntry>> mapRoomEntryDict = (Dictionary<BiomeType, Dictionary<int, MapRoomEntry>>)mapRoomEntryDictInfo.GetValue(mc);

                // get starting room
                Room startRoom = ( Room ) WorldBuilder.Instance.StartingRoom;

                // A coroutine needs a MonoBehaviour to run on, and WorldBuilder.Instance serves as
                // that host here.
                WorldBuilder.Instance.StartCoroutine(MapController.TeleportPlayerToRoom_Coroutine(startRoom.BiomeType, startRoom.GridPointManager));

            });

            return EffectResult.Success;
        }
    }
}
