/*
 * Builds one playable map from an XML grid of two-character codes. Codes for empty, solid, half,
 * road and killer cells fill Tiles, and the rest go to ProcessEnt, which turns known ones into
 * entities in Ents; a level whose id starts with "boss" also gets a Boss appended. SetAsActive
 * must run with true before Render, because Render reads the art layers it loads. When the level
 * scrolls, SetPlayer must also add a player before Render. Update runs the entities in list order,
 * Render moves a lagging camera toward the player and draws with the resulting offset, and
 * AttemptMoveX and AttemptMoveY clip a box's requested move against the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dortatra;
using Dortatra.Assets;
using Dortatra.Collision;
using Dortatra.Data;
using Dortatra.Ent;
using Dortatra.Engine;
using Dortatra.GameStates.Cutscenes;
using Dortatra.GameStates.PlayingGame;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using System.Xml;


namespace Dortatra.Data
{
    public class Level
    {
        public string CutsceneId;


        public int Width;
        public int Height;

        /// <summary>
        /// Indexed [x, y]. -1 is an empty cell, and 0 to 3 are solid, half, road and killer cells
        /// as ReadTileData sets them.
        /// </summary>
        public int[,] Tiles;


        /// <summary>
        /// Radius in pixels the player may stray from the camera centre before the camera starts
        /// following.
        /// </summary>
        private int m_safeZoneSize = 85;
        /// <summary>
        /// World position the camera centres on. SetPlayer snaps it to the player, and Render moves
        /// it.
        /// </summary>
        private Vector2 m_safeZonePos;
        /// <summary>
        /// Set once the player goes past the full radius, and cleared only when they come back
        /// within half of it, so the camera keeps catching up between those two distances.
        /// </summary>
        private bool m_outOfZone = false;

        private Assets.Collection assets;
        private string id;
        private ExtraEntityData extraEntityData;
        private XmlNode extraLevelData;
        private Texture2D texture;

        private string texturePath;
        /// <summary>
        /// Background, middle and foreground layers in that order, and any of them may be null. The
        /// array exists only while the level is active.
        /// </summary>
        private Texture2D[] bgTextures;


        private Player_default playerEnt;

        private bool isBossLevel = false;
        private int bossLevelIdx = -1;

        private bool isScrolling;


        /// <summary>
        /// Update and Render walk this list in order, so later entities update after earlier ones
        /// and draw over them.
        /// </summary>
        public ArrayList Ents = new ArrayList();
        public Boss BossEnt;


        public Level(Assets.Collection assets, PlayingGameMngr playingGame, CutscenesMngr cutscenes, ExtraEntityData entityData, XmlNode extraLevelData, string id, string path, string filename)
        {
            this.assets = assets;
            this.id = id;
            this.extraEntityData = entityData;
            this.extraLevelData = extraLevelData;


            // Layer art is loaded from this folder under the title location, joined to each
            // layer's file name by plain string concatenation.
            texturePath = StorageContainer.TitleLocation + assets.SettingsXml.SelectSingleNode(
                "games_settings/game/level_textures_to_load").Attributes["path"].Value;

            this.isBossLevel = id.StartsWith("boss");
            if (isBossLevel)
            {
                // An id such as "boss2" gives index 2, and int.Parse throws if the rest of the id
                // is not a number.
                bossLevelIdx = int.Parse(id.Replace("boss", ""));
            }

            // Debug tile sheet, drawn only when a level has none of the three art layers.
            this.texture = assets.Tex("debug_tiles");
            this.isScrolling = true;
            // Levels scroll unless the level data sets islocked to true, and a locked level
            // renders with a zero offset.
            if (extraLevelData.Attributes["islocked"] != null)
            {
                this.isScrolling = !bool.Parse(extraLevelData.Attributes["islocked"].Value);
            }

            CutsceneId = id;
            // ReadTileData needs assets, id and extraEntityData set first, because doorway codes
            // look up their target through them. Init_Boss runs after it, so the boss follows
            // every tile entity in Ents.
            ReadTileData(playingGame, path + filename);
            Init_Boss(assets, playingGame, cutscenes);
        }


        /// <summary>
        /// Call with true before rendering, and with false only after a true call, because the
        /// false branch walks bgTextures, which only the true branch creates. The music attribute
        /// is read on both calls: if present, that track plays, and if absent, music stops.
        /// </summary>
        public void SetAsActive(GfxData gfx, bool isActive)
        {
            if (isActive)
            {
                bgTextures = new Texture2D[3];
                bgTextures[0] = AttemptLoadTexture(gfx, "bg");
                bgTextures[1] = AttemptLoadTexture(gfx, "mg");
                bgTextures[2] = AttemptLoadTexture(gfx, "fg");
            }
            else
            {
                // Each activation loads the art from file again, so this activation's copies go.
                foreach (Texture2D bgTexture in bgTextures)
                    if (bgTexture != null) bgTexture.Dispose();
                bgTextures = null;
            }

            XmlAttribute musicAttr = extraLevelData.Attributes["music"];
            if (musicAttr != null)
            {
                Audio.PlayMusic(musicAttr.Value);
            }
            else
            {
                Audio.StopMusic();
            }
        }

        /// <summary>
        /// Returns the first marker in Ents order whose Code equals the argument, or null. The
        /// parameter hides the id field inside this method.
        /// </summary>
        public Marker_generic FindMarker(string id)
        {
            Marker_generic marker;

            foreach (Base ent in Ents)
            {
                marker = (ent as Marker_generic);
                if (marker != null && marker.Code == id)
                {
                    return marker;
                }
            }

            return null;
        }


        public void Reset()
        {
            foreach (Base ent in Ents)
            {
                ent.Reset();
            }
        }



        /// <summary>
        /// Adding appends the player to the end of Ents, so it updates and draws after the level's
        /// own entities, and it snaps the camera onto the player so the level starts without a pan.
        /// Removing drops that instance by reference and clears playerEnt.
        /// </summary>
        public void SetPlayer(Player_default playerEnt, bool isAdding)
        {
            if (isAdding)
            {
                this.playerEnt = playerEnt;
                Ents.Add(playerEnt);

                m_safeZonePos = playerEnt.Pos;
                m_outOfZone = false;
            }
            else
            {
                this.playerEnt = null;
                Ents.Remove(playerEnt);
            }
        }

        public void Render(GfxData gfx, Color tint)
        {
            SpriteBatch sprites = gfx.CurrentSprites.Batch;
            Vector2 offset = Vector2.Zero;

            if (isScrolling)
            {
                Vector2 diff;
                float dist;

                diff = playerEnt.Pos - m_safeZonePos;
                dist = diff.Length();

                if (dist > m_safeZoneSize)
                {
                    m_outOfZone = true;
                }

                // Example: with size 85, a player 100 px away has diff scaled to 100 - 42.5 =
                // 57.5, so the camera moves a fifth of that, 11.5 px, this frame. It keeps closing
                // in until the distance falls under 42.5.
                if (m_outOfZone)
                {
                    if (dist < (m_safeZoneSize / 2f))
                    {
                        m_outOfZone = false;
                    }

                    diff.Normalize();
                    diff = diff * (dist - (m_safeZoneSize / 2f));

                    m_safeZonePos = m_safeZonePos + (diff * 0.2f);
                }


                // Negating the camera centre and adding half the back buffer, less half a 32 px
                // tile, puts the camera point in the middle of the screen. For a 1280 px wide
                // buffer, X gains 624.
                offset = -m_safeZonePos;

                offset.X += (gfx.Pp.BackBufferWidth / 2) - 16;
                offset.Y += (gfx.Pp.BackBufferHeight / 2) - 16;
            }

            // The back layer is drawn at a zero offset, so it stays fixed on screen, while the
            // middle layer and the foreground move with the map.
            RenderBgLayer(gfx, 0, Vector2.Zero);
            RenderBgLayer(gfx, 1, offset);

            if (bgTextures[0] == null && bgTextures[1] == null && bgTextures[2] == null)
            {
                Rectangle sourceRectangle = new Rectangle(0, 0, 32, 32);
                Rectangle destinationRectangle = new Rectangle(0, 0, 32, 32);

                for (int x = 0; x < Width; x++)
                {
                    for (int y = 0; y < Height; y++)
                    {
                        int tileIdx = Tiles[x, y];
                        if (tileIdx < 0)
                        {
                            continue;
                        }

                        destinationRectangle.X = x * 32 + (int)offset.X;
                        destinationRectangle.Y = y * 32 + (int)offset.Y;
 
                        // The sheet is four tiles wide, so index 3 reads from (96, 0) and index 5
                        // would read from (32, 32).
                        sourceRectangle.X = ((tileIdx % 4) ) * 32;
                        sourceRectangle.Y = (tileIdx /  4 ) * 32;

                        sprites.Draw(texture, destinationRectangle, sourceRectangle, tint);
                    }
                }
            }

            foreach(Base ent in Ents)
            {
                ent.Render(gfx, tint, offset);
            }

            // The foreground goes last so that it covers the entities.
            RenderBgLayer(gfx, 2, offset);
        }

        /// <summary>
        /// If one entity's update sets HaltEntUpdating, the entities after it in the list skip this
        /// frame.
        /// </summary>
        public void Update(UpdateData update, PlayingGameMngr playingGame)
        {
            foreach (Base ent in Ents)
            {
                ent.Update(update);
                if (playingGame.HaltEntUpdating)
                {
                    break;
                }
            }
        }


        /// <summary>
        /// The caller sets results.DistReq. On return, DistPossible holds how far the box may go,
        /// and TilesTouched lists the cells of the column the leading edge lands in. Only that
        /// column is tested, not any it passes over, and only when the edge leaves its current
        /// column. Tiles is indexed without bounds checks, so the box and its target must lie
        /// inside the map.
        /// </summary>
        public void AttemptMoveX(Vector2 tl, Vector2 size, Results results)
        {
            results.TilesTouchedCount = 0;
            results.DistPossible = 0;

            if (results.DistReq == 0)
            {
                return;
            }


            // br lies on the far edges, not one pixel in, so a box whose bottom sits exactly on a
            // row boundary also tests the row below.
            Vector2 br = new Vector2(tl.X + size.X, tl.Y + size.Y);
            int minTileX, currTileX, minTileY, maxTileY, y, tile;


            // Moving left
            if (results.DistReq < 0)
            {
                minTileX = (int)(tl.X / 32);
                minTileY = (int)(tl.Y / 32);
                currTileX = (int)((tl.X + results.DistReq) / 32);
                maxTileY = (int)(br.Y / 32);

                // Can't get a value of zero because equality check done above
                if (minTileX != currTileX)
                {
                    // TilesTouched must have room for every row from minTileY to maxTileY.
                    for (y = minTileY; y <= maxTileY; ++y)
                    {
                        tile = Tiles[currTileX, y];
                        results.TilesTouched[results.TilesTouchedCount] = tile;
                        results.TilesTouchedCount++;
                    }
                }
            }
            // Moving right
            else
            {
                minTileX = (int)(br.X / 32);
                minTileY = (int)(tl.Y / 32);
                currTileX = (int)((br.X + results.DistReq) / 32);
                maxTileY = (int)(br.Y / 32);

                // Can't get a value of zero because equality check done above
                if (minTileX != currTileX)
                {
                    for (y = minTileY; y <= maxTileY; ++y)
                    {
                        tile = Tiles[currTileX, y];
                        results.TilesTouched[results.TilesTouchedCount] = tile;
                        results.TilesTouchedCount++;
                    }
                }
            }

            // Any cell other than -1 blocks, including half blocks, roads and killer cells.
            for (int i = 0; i < results.TilesTouchedCount; ++i)
            {
                if (results.TilesTouched[i] != -1)
                {
                    if (results.DistReq < 0)
                    {
                        // Left example: tl.X 70 and DistReq -10 give column 1. If that column is
                        // blocked, DistPossible is 64 - 70 = -6, which puts the left edge on the
                        // column's right side.
                        results.DistPossible = (currTileX + 1) * 32 - tl.X;
                    }
                    else
                    {
                        // Right example: br.X 90 and DistReq 10 give column 3. If that column is
                        // blocked, DistPossible is 96 - 90 - 1 = 5, which stops the right edge one
                        // pixel before the column.
                        results.DistPossible = currTileX * 32 - br.X - 1;
                    }
                    return;
                }
            }

            // Either nothing blocks or the edge stayed in its column, so the full move is allowed.
            results.DistPossible = results.DistReq;
        }
        /// <summary>
        /// Works like AttemptMoveX along Y: it tests the top edge when moving up and the bottom
        /// edge when moving down, across the columns from tl.X to br.X.
        /// </summary>
        public void AttemptMoveY(Vector2 tl, Vector2 size, Results results)
        {
            results.TilesTouchedCount = 0;
            results.DistPossible = 0;

            if (results.DistReq == 0)
            {
                return;
            }

            
            Vector2 br = new Vector2(tl.X + size.X, tl.Y + size.Y);
            int minTileX, currTileY, minTileY, maxTileX, x, tile;


            // Moving up
            if (results.DistReq < 0)
            {
                minTileX = (int)(tl.X / 32);
                minTileY = (int)(tl.Y / 32);
                maxTileX = (int)(br.X / 32);
                currTileY = (int)((tl.Y + results.DistReq) / 32);

                // Can't get a value of zero because equality check done above
                if (minTileY != currTileY)
                {
                    for (x = minTileX; x <= maxTileX; ++x)
                    {
                        tile = Tiles[x, currTileY];
                        results.TilesTouched[results.TilesTouchedCount] = tile;
                        results.TilesTouchedCount++;
                    }
                }
            }
            // Moving down
            else
            {
                minTileX = (int)(tl.X / 32);
                minTileY = (int)(br.Y / 32);
                maxTileX = (int)(br.X / 32);
                currTileY = (int)((br.Y + results.DistReq) / 32);

                // Can't get a value of zero because equality check done above
                if (minTileY != currTileY)
                {
                    for (x = minTileX; x <= maxTileX; ++x)
                    {
                        tile = Tiles[x, currTileY];
                        results.TilesTouched[results.TilesTouchedCount] = tile;
                        results.TilesTouchedCount++;
                    }
                }
            }

            for (int i = 0; i < results.TilesTouchedCount; ++i)
            {
                if (results.TilesTouched[i] != -1)
                {
                    if (results.DistReq < 0)
                    {
                        // Up example: tl.Y 70 and DistReq -10 give row 1. If that row is blocked,
                        // DistPossible is 64 - 70 = -6, which puts the top edge on the row's
                        // bottom side.
                        results.DistPossible = (currTileY + 1) * 32 - tl.Y;
                    }
                    else
                    {
                        // Stops the box one pixel short of the blocking row's top edge, whatever
                        // its height. The result is measured from tl.Y, not from the bottom edge.
                        results.DistPossible = (currTileY * 32 - 1 - size.Y) - tl.Y;
                    }
  
                    return;
                }
            }

            results.DistPossible = results.DistReq;
        }

        /// <summary>
        /// Each row element holds space-separated codes. The first row fixes Width and the row
        /// count fixes Height, so every row must be as long as the first.
        /// </summary>
        private void ReadTileData(PlayingGameMngr playingGame, string fullFilename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fullFilename);

            char[] space = new char[]{' '};

            var nodeList = doc.SelectNodes("level/collision_tiles/row");

            // First do the collision layer
            int y = 0;
            foreach (XmlNode node in nodeList)
            {
                // Splitting on a single space means a double space yields an empty code, and that
                // code fails the indexing below.
                string[] tileCodes = node.InnerText.Split(space);

                if (Tiles == null)
                {
                    Width = tileCodes.Length;
                    Height = nodeList.Count;

                    Tiles = new int[Width, Height];
                }

                for (int x = 0; x < tileCodes.Length; x++)
                {
                    // These reads throw for any code shorter than two characters.
                    char ch1 = tileCodes[x][0];
                    char ch2 = tileCodes[x][1];

                    if (tileCodes[x] == "--") // Nothing
                    {
                        Tiles[x, y] = -1; 
                    }
                    else if(tileCodes[x] == "@@") // solid block
                    {
                        Tiles[x, y] = 0;
                    }
                    else if(tileCodes[x] == "vv") // Half block
                    {
                        Tiles[x, y] = 1;
                    }
                    else if(tileCodes[x] == "||") // Col road
                    {
                        Tiles[x, y] = 2;
                    }
                    else if(tileCodes[x] == "XX") // X Killer
                    {
                        Tiles[x, y] = 3;
                    }
                    else
                    {
                        // An entity cell stays empty for collision, and the entity gets the cell's
                        // pixel position.
                        Tiles[x, y] = -1;
                        ProcessEnt(playingGame, assets, tileCodes[x], x, y);
                    }
                }

                y++;
            }
        }

        /// <summary>
        /// Unknown codes fall to the default case and add nothing, so their cell is simply empty.
        /// </summary>
        private void ProcessEnt(PlayingGameMngr playingGame, Assets.Collection assets, string code, int x, int y)
        {
            // Top-left pixel of the cell, for example (96, 64) for cell (3, 2).
            Vector2 pos = new Vector2(x * 32f, y * 32f);

            switch (code)
            {
                case "()":
                    Ents.Add(new Coin(playingGame, assets, code, pos));
                    break;

                case "s0":
                case "s1":
                case "s2":
                case "s3":
                case "s4":
                case "s5":
                case "s6":
                case "s7":
                case "s8":
                case "s9":
                    Ents.Add(new Marker_generic(assets, code, pos));
                    break;

                case "{{":
                case "}}":
                case "={":
                case "}=":
                    Ents.Add(new Cannon(playingGame, assets, code, pos));
                    break;

                case "~~":
                    // The platform gets this level's Tiles array itself, so it shares the same
                    // grid, including rows filled after this cell.
                    Ents.Add(new TempPlatform(playingGame, assets, pos, Tiles));
                    break;

                case "OO":
                    Ents.Add(new Patroller(playingGame, assets, pos));
                    break;

                case "d0":
                case "d1":
                case "d2":
                case "d3":
                case "d4":
                case "d5":
                case "d6":
                case "d7":
                case "d8":
                case "d9":
                    // The target level comes from the to_level attribute of the extra data stored
                    // for this level id and door code.
                    string levelName = extraEntityData.GetEntData(id, code).Attributes["to_level"].Value;
                    Ents.Add(new Doorway(playingGame, assets, levelName, code, pos));
                    break;

                default:
                    break;
            }
        }




        /// <summary>
        /// Draws the layer at native size at the offset, in white, so the level tint does not
        /// apply. A null layer is skipped.
        /// </summary>
        private void RenderBgLayer(GfxData gfx, int layerIdx, Vector2 offset)
        {
            Texture2D tex = bgTextures[layerIdx];
            if (tex != null)
            {
                gfx.CurrentSprites.Batch.Draw(tex, offset, Color.White);
            }
        }

        /// <summary>
        /// Returns null when the level data has no attribute of that name. Otherwise it loads a new
        /// texture from file on each call, which SetAsActive disposes when the level is
        /// deactivated.
        /// </summary>
        private Texture2D AttemptLoadTexture(GfxData gfx, string attributeName)
        {
            XmlAttribute attr = extraLevelData.Attributes[attributeName];
            if (attr == null)
            {
                return null;
            }

            return Texture2D.FromFile(gfx.Dev, texturePath + attr.Value);
        }





        /// <summary>
        /// A boss level gets one Boss at a fixed (800, 200), added to Ents and kept in BossEnt.
        /// </summary>
        private void Init_Boss(Assets.Collection assets, PlayingGameMngr playingGame, CutscenesMngr cutscenes)
        {
            if (!isBossLevel)
            {
                return;
            }

            BossEnt = new Boss(playingGame, cutscenes, assets, new Vector2(800, 200), bossLevelIdx);
            
            Ents.Add(BossEnt);
        }

        private void Update_Boss(UpdateData update)
        {
            if (!isBossLevel)
            {
                return;
            }
        }
    }
}
