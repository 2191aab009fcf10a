/*
 * Builds one DataDriven cutscene per table at construction and stores it under a string id. Start
 * looks an id up, makes that cutscene current and starts it. Update advances the current cutscene
 * only while it reports IsPlaying. Render keeps drawing the current cutscene even after it has
 * stopped playing, until another id is started.
 */
using System.Collections.Generic;
using Dortatra.Assets;
using Dortatra.Cutscenes;
using Dortatra.Engine;

namespace Dortatra.GameStates.Cutscenes
{
    /// <summary>
    /// Holds one data-driven cutscene for each CutsceneData table, starts them by id, and runs the
    /// started one while it plays.
    /// </summary>
    public class CutscenesMngr
    {
        /// <summary>
        /// More than one id can map to the same instance, as intro and map1 do, so starting either
        /// one shares its playback state.
        /// </summary>
        Dictionary<string, Base> cutscenes = new Dictionary<string, Base>();
        /// <summary>
        /// This stays null until the first successful Start and is never cleared, so a finished
        /// cutscene remains current.
        /// </summary>
        Base current;

        public CutscenesMngr(GfxData gfx, Collection assets, StateMngr stateMngr)
        {
            cutscenes["map1"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Map1);
            cutscenes["forest"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Forest);
            cutscenes["snow"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Snow);
            cutscenes["desert"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Desert);
            cutscenes["castle"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Castle);
            cutscenes["boss3"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Boss3_Entry);
            cutscenes["boss5"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.FinalBoss_Entry);
            cutscenes["boss1_death"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Boss1_Death);
            cutscenes["boss2_death"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Boss2_Death);
            cutscenes["boss4_death"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.Boss4_Death);
            cutscenes["boss5_death"] = new DataDriven(gfx, assets, stateMngr, CutsceneData.FinalBoss_Death);
            // The world map's opening is the first level's script.
            cutscenes["intro"] = cutscenes["map1"];
        }

        /// <summary>
        /// An id with no cutscene starts nothing.
        /// </summary>
        public void Start(string id)
        {
            Base cutscene;
            // An unknown id also leaves the previous current cutscene in place, still being
            // rendered.
            if (cutscenes.TryGetValue(id, out cutscene))
            {
                current = cutscene;
                current.Start();
            }
        }

        public void Update(UpdateData update)
        {
            // A finished cutscene gets no more updates but is still passed to Render below.
            if (current != null && current.IsPlaying)
            {
                current.Update(update);
            }
        }

        public void Render(GfxData gfx, RenderPasses renderPass)
        {
            if (current != null)
            {
                current.Render(gfx, renderPass);
            }
        }
    }
}
