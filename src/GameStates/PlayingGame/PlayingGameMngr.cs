/*
 * Owns the playing-game session: the table of loaded levels, the current level, the player and the
 * on-screen display. Construction loads every level listed in an XML file up front, then ResetGame
 * leaves no level active and queues the first one by id, which the next active Update swaps in.
 * Each Update ticks the level UpdatesPerTick times unless paused. Cutscene messages arriving
 * through AddMessage can change or restart the level mid-tick, setting HaltEntUpdating so the
 * remaining ticks of that frame are abandoned. Render draws the level in the normal pass and the
 * display in the late pass.
 */
using System.Collections.Generic;
using Dortatra.Assets;
using Dortatra.Data;
using Dortatra.Engine;
using Dortatra.Ent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Diagnostics;
using Microsoft.Xna.Framework.Storage;
using Dortatra.Gameplay;

namespace Dortatra.GameStates.PlayingGame
{
    public class PlayingGameMngr
    {
        #region Attributes

        public bool IsActive = false;

        private List<Base> entities = new List<Base>();
        public Player_default Player;

        public Level Level;
        Dictionary<string, Level> levels = new Dictionary<string, Level>();

        public Osd Osd;
        public bool HaltEntUpdating;

        private GfxData gfx;
        private Collection assets;

        ExtraEntityData extraEntityData;
        ExtraLevelData extraLevelData;
        StateMngr stateMngr;
        string requestedLevel;
        bool isPaused;
       
        #endregion

        #region Internal Methods

        private void Load_LoadLevels(Collection assets)
        {
            // Directory holding the level files, built from the title location and the path
            // attribute of the levels_to_load setting; a missing node or attribute makes this
            // throw.
            string levelsPath = 
                StorageContainer.TitleLocation + 
                assets.SettingsXml.SelectSingleNode("games_settings/game/levels_to_load").Attributes["path"].Value;

            // Get list of levels
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // The list of level ids and filenames comes from the extra entity data file, not from
            // the settings file; each level node is handed to Load_LoadLevel.
            xmlDoc.Load(StorageContainer.TitleLocation + @"/content/xmldata/extra_entity_data.xml");
            System.Xml.XmlNodeList levelNodes = xmlDoc.SelectNodes("extra_entity_data/levels/level");

            foreach (System.Xml.XmlNode node in levelNodes)
            {
                Load_LoadLevel(assets, node, levelsPath);
            }
        }

        private void Load_LoadLevel(Collection assets, System.Xml.XmlNode node, string path)
        {
            string id = node.Attributes["id"].Value;
            string filename = node.Attributes["filename"].Value;
            System.Xml.XmlNode extraData = extraLevelData.GetLevelData(id);
            // extraLevelData and stateMngr must already be set, which is why the constructor
            // assigns them before loading levels.
            Level lvl = new Level(assets, this, stateMngr.Cutscenes, 
                extraEntityData, extraData, id, path, filename);
            // Dictionary.Add throws on a duplicate id, so each level id may appear only once in
            // the list.
            levels.Add(id, lvl);
        }

        #endregion

        #region Methods

        public void SetIsActive(bool isActive)
        {
            this.IsActive = isActive;
        }

        public void SetIsPaused(bool isPaused)
        {
            this.isPaused = isPaused;
        }

        /// This is used in particular to be the endpoint for
        /// all messages sent out by cutscene scripting.
        public void AddMessage(string message, string arg0)
        {
            if (message == "change_level")
            {
                // Set before switching so that Update's tick loop stops right after the current
                // Level.Update instead of ticking further steps this frame.
                this.HaltEntUpdating = true;
                SetNextLevel(arg0);
            }
            else if (message == "restart_level")
            {
                // Restart rebuilds the player at the s0 marker and resets the level: the old
                // player is detached and the level deactivated first, then the new player is
                // attached and the level reactivated, as in UseLevel but without starting a
                // cutscene.
                this.HaltEntUpdating = true;
                Level.SetAsActive(gfx, false);
				Level.SetPlayer(Player, false);
                Player = new Player_default(this, assets,
                    Level.FindMarker("s0").Pos, Vector2.Zero, Player_default.State.Falling);
				Level.Reset();
				Level.SetPlayer(Player, true);
                Level.SetAsActive(gfx, true);                
            }
            else
            {
                // Any other message trips the assertion in debug builds only and is otherwise
                // ignored.
                System.Diagnostics.Debug.Assert(false);
            }
        }

        public void SetNextLevel(string levelId)
        {
            UseLevel(levelId);
        }

        public PlayingGameMngr(GfxData gfx, Collection assets, StateMngr stateMngr)
        {
            this.gfx = gfx;
            this.assets = assets;
            this.stateMngr = stateMngr;
            this.extraEntityData = new ExtraEntityData();
            this.extraLevelData = new ExtraLevelData();
            Load_LoadLevels(assets);
            // Osd is created after the levels load and before ResetGame, which calls Osd.Reset.
            Osd = new Osd(gfx, assets);
            ResetGame();
        }

        /// <summary>
        /// Resets the game to its starting state.
        /// </summary>
        public void ResetGame()
        {
            entities.Clear();
            // Passing null only detaches the player from the current level and deactivates it,
            // leaving Level null until the queued level is used.
            UseLevel(null);
            HaltEntUpdating = false;
            Osd.Reset();
            // Queued rather than loaded here; Update swaps it in on its first call while active.
            this.requestedLevel = "map1";
        }

        public void Update(UpdateData update)
        {
            if (!IsActive) { return; }

            // Pending level switches are applied even while paused, before any ticking.
            if (requestedLevel != null)
            {
                UseLevel(requestedLevel);
                requestedLevel = null;
            }

            if (!isPaused)
            {
                // Runs a fixed number of simulation steps per frame; with UpdatesPerTick 2 the
                // level and the display each update twice, unless a halt cuts the loop short.
                for (int i = 0; i < update.UpdatesPerTick; ++i)
                {
                    this.Level.Update(update, this);
                    // A change or restart requested during this step ends the loop at once,
                    // skipping Osd.Update for this step and any remaining ones; the flag is
                    // cleared for the next frame.
                    if (HaltEntUpdating)
                    {
                        HaltEntUpdating = false;
                        break;
                    }
                    Osd.Update(update);
                }
            }
        }

        // Swaps out the current level for a new one, 
        // and also transfers the player between the two levels.
        private void UseLevel(string id)
        {
            if (Level != null)
            {
                // The outgoing level drops the player before it is deactivated.
                Level.SetPlayer(Player, false);
                // Remove from any ActiveLevel manager too.
                this.Level.SetAsActive(gfx, false);
                Level = null;
            }

            if (id != null)
            {
                // An id missing from the table throws here rather than yielding null.
                this.Level = levels[id];
                System.Diagnostics.Debug.Assert(Level != null);
                // Every level switch creates a fresh player at the position of marker s0, starting
                // in the Falling state.
                Player = new Player_default(this, assets, 
                    Level.FindMarker("s0").Pos, Vector2.Zero, Player_default.State.Falling);
                Level.SetPlayer(Player, true);
                this.Level.SetAsActive(gfx, true);                
                // The level's cutscene is started only after the level is active and holds the new
                // player.
                if (Level.CutsceneId != "")
                {
                    stateMngr.Cutscenes.Start(Level.CutsceneId);
                }
            }
        }

        public void Render(GfxData gfx, RenderPasses renderPass)
        {
            if (!IsActive) { return; }

            switch (renderPass)
            {
                case RenderPasses.Normal:
                    // Each pass brackets its drawing with Use(true) and Use(false) on the current
                    // target's sprites; Level must be non-null here, which holds once the queued
                    // level has been used.
                    gfx.CurrentTarget.Sprites.Use(true);
                    Level.Render(gfx, Color.White);
                    gfx.CurrentTarget.Sprites.Use(false);
                    break;
                case RenderPasses.Late:
                    gfx.CurrentTarget.Sprites.Use(true);
                    Osd.Render(gfx);
                    gfx.CurrentTarget.Sprites.Use(false);                    
                    break;
            }            
        }

        #endregion
    }
}
