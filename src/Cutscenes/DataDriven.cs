/*
 * Plays a cutscene from a table in which each row holds a line of text and a portrait name,
 * showing the rows one at a time through the speech overlay. Start must run first so the row index
 * is reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;
using Dortatra.Gfx;
using Dortatra.GameStates;
using Dortatra.Assets;


namespace Dortatra.Cutscenes
{
    public class DataDriven : Base
    {
        private Collection assets;
        private StateMngr stateMngr;

        int stateIdx;
        /// <summary>
        /// Column 0 is the text and column 1 a name that becomes the texture id "char/" + name; an
        /// empty table makes the first Update throw on data[0, 0].
        /// </summary>
        string[,] data;


        public DataDriven(GfxData gfx, Collection assets, StateMngr stateMngr, string[,] data)
        {
            this.assets = assets;
            this.stateMngr = stateMngr;
            this.data = data;
        }




        public override void Start()
        {
            stateIdx = 0;
            base.Start();
        }




        public override void Update(UpdateData update)
        {
            if (stateIdx == 0)
            {
                // Row 0 is shown on the first Update whatever state the overlay is in.
                stateMngr.SpeechOverlay.Show(data[0, 0], "char/" + data[0, 1], Dortatra.GameStates.SpeechOverlay.SpeechOverlayMngr.ClosesBy.ButtonA);
                stateIdx++;
            }
            else if (stateMngr.SpeechOverlay.IsHidden)
            {
                stateMngr.SpeechOverlay.Show(data[stateIdx, 0], "char/"+data[stateIdx, 1], Dortatra.GameStates.SpeechOverlay.SpeechOverlayMngr.ClosesBy.ButtonA);
                stateIdx++;
            }

            // Playing ends when the last line is shown, not when it closes; a table with one row
            // ends with its first line.
            if (stateIdx == data.GetLength( 0 ))
            {
                stateMngr.PlayingGame.IsActive = true;
                IsPlaying = false;
            }

        }

    }
}
