/*
 * Animates a grid of equal cells in one texture. A constructor fixes the grid and the cell size,
 * SetAnimation picks a run of columns in one row, Update steps the column on a timer and wraps
 * back to the start cell, and Render draws the current cell. SetAnimation only marks a change, so
 * the new run begins at the next frame step rather than at once.
 */
#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Dortatra.Gfx
{
    public class SpriteSheet
    {
        Texture2D m_sheet;
        /// <summary>
        /// m_cellGrid counts columns and rows; m_currentCell is the column and row being drawn.
        /// </summary>
        Point m_cellGrid, m_currentCell;
        Point m_cellSizeInPixels;
        /// <summary>
        /// m_endCell.X is exclusive, and only its X is compared: the column wraps to m_startCell
        /// when it reaches that value.
        /// </summary>
        Point m_startCell, m_endCell;
        /// <summary>
        /// Threshold that m_timeSinceLastFrame is compared against; it defaults to
        /// m_defaultMSperFrame, which is 100.
        /// </summary>
        int m_miliSecondPerFrame;
        int m_timeSinceLastFrame;
        int m_defaultMSperFrame = 100;
        /// <summary>
        /// Set by SetAnimation so that the next frame step jumps to m_startCell from whatever the
        /// current column is.
        /// </summary>
        bool m_newAnimation = false;
        //For Enemy
        bool m_attacking = false;
        bool m_dying = false;

        Point m_cellSizeAttack;
        Point m_cellSizeDie;

        public SpriteSheet(Texture2D sheet, Point cells)
        {
            m_sheet = sheet;
            m_cellGrid = cells;
            //Get Height and Width of one cell
            m_cellSizeInPixels.X = m_sheet.Width/m_cellGrid.X;
            m_cellSizeInPixels.Y = m_sheet.Height/m_cellGrid.Y;

            m_miliSecondPerFrame = m_defaultMSperFrame;
            m_currentCell.X = 0;
            m_currentCell.X = 0;
        }

        public SpriteSheet(Texture2D sheet, Point cells, int MSperframe)
        {
            m_sheet = sheet;
            m_cellGrid = cells;
            //Get Height and Width of one cell
            m_cellSizeInPixels.X = m_sheet.Width / m_cellGrid.X;
            m_cellSizeInPixels.Y = m_sheet.Height / m_cellGrid.Y;

            m_miliSecondPerFrame = MSperframe;
        }
        /// <summary>
        /// Construct Spritesheet data given sprite sheet and given pixels for sprite
        /// </summary>
        public SpriteSheet(Texture2D sheet, Point cells, Point cellsize)
        {
            m_sheet = sheet;
            m_cellGrid = cells;
            // Cell size is taken as given rather than derived from the texture, so the cells need
            // not fill the sheet.
            m_cellSizeInPixels = cellsize;
            m_miliSecondPerFrame = m_defaultMSperFrame;

            //Used for enemy attack SpriteSheets
            m_cellSizeAttack.X = cellsize.X * 3;
            m_cellSizeAttack.Y = cellsize.Y;

            //Used for enemy dying SpriteSheets
            m_cellSizeDie.X = cellsize.X * 2;
            m_cellSizeDie.Y = cellsize.Y;
        }

        public void Update(float deltatime)
        {
            // Elapsed time is scaled by 10 and truncated on each call: a deltatime of 1.65 adds
            // 16, so with the default threshold of 100 the column advances on the seventh call,
            // when the total reaches 112.
            m_timeSinceLastFrame += (int)(deltatime * 10);
            if (m_timeSinceLastFrame > m_miliSecondPerFrame)
            {
                m_currentCell.X++;
                // For the run (0,2) to (4,2) the columns shown are 0, 1, 2 and 3; for (0,0) to
                // (1,0) column 1 wraps straight back, so only column 0 is shown.
                if (m_newAnimation || m_currentCell.X == m_endCell.X)
                {
                    m_currentCell = m_startCell;
                    m_newAnimation = false;
                }
                // The counter is set to zero rather than reduced, so time beyond the threshold is
                // dropped.
                m_timeSinceLastFrame = 0;
            }
        }

        public void Render(SpriteBatch sBatch, Vector2 pos, Color color)
        {
            
            // The source rectangle is the current cell times the cell size: 64 pixel cells at
            // (2,1) give (128, 64, 64, 64).
            sBatch.Draw(m_sheet, pos, new Rectangle(m_currentCell.X * m_cellSizeInPixels.X, m_currentCell.Y * m_cellSizeInPixels.Y, m_cellSizeInPixels.X, m_cellSizeInPixels.Y), color);
        }

        //Called when animation needed to be change
        public void SetAnimation(int index) {
            // An index without a case leaves the current run unchanged; every case sets m_dying to
            // false and m_newAnimation to true.
            switch (index)
            {
                case 1: //Bird Walking
                    m_startCell = new Point(0, 0);
                    m_endCell = new Point(1, 0);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 2: //Bird Charging
                    m_startCell = new Point(0, 1);
                    m_endCell = new Point(1, 1);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 3: //Bird Death
                    m_startCell = new Point(0, 2);
                    m_endCell = new Point(4, 2);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 4: //Bird air punch
                    m_startCell = new Point(0, 3);
                    m_endCell = new Point(4, 3);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 5: //Cat Idle(1)
                    m_startCell = new Point(0, 6);
                    m_endCell = new Point(2, 6);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 6: //Cat Idle(2)
                    m_startCell = new Point(2, 6);
                    m_endCell = new Point(4, 6);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 7: //Cat Happy
                    m_startCell = new Point(1, 6);
                    m_endCell = new Point(2, 6);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 8: //Cat Talk
                    m_startCell = new Point(2, 5);
                    m_endCell = new Point(4, 5);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 9: //Boss Idle
                    m_startCell = new Point(0, 5);
                    m_endCell = new Point(2, 5);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 10: //Boss Talk
                    m_startCell = new Point(2, 5);
                    m_endCell = new Point(3, 5);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 11: //Boss Happy
                    m_startCell = new Point(0, 5);
                    m_endCell = new Point(1, 5);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 12: //Boss Idle(2)
                    m_startCell = new Point(0, 4);
                    m_endCell = new Point(1, 4);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 13: //Boss Idle(2)
                    m_startCell = new Point(2, 4);
                    m_endCell = new Point(3, 4);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 14: //Boss Idle(2)
                    m_startCell = new Point(1, 4);
                    m_endCell = new Point(2, 4);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 15: //Hero Idle(3)
                    m_startCell = new Point(3, 4);
                    m_endCell = new Point(4, 4);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
                case 16: //Hero Idle(3)
                    m_startCell = new Point(3, 6);
                    m_endCell = new Point(4, 6);
                    m_dying = false;
                    m_newAnimation = true;
                    break;
            }
        }
    }
}
