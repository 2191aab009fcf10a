/*
 * On each update, if the player is within 32 pixels of the door, it posts a change_level message
 * that names the target level, and then runs the base update.
 */
using Microsoft.Xna.Framework;
using Dortatra.Assets;
using Dortatra.Engine;
using Dortatra.GameStates.PlayingGame;

namespace Dortatra.Ent
{
    /// <summary>
    /// A door that sends the player to another level when reached.
    /// </summary>
    public class Doorway : Base
    {
        PlayingGameMngr playingGame;
        string toLevel;

        public Doorway(PlayingGameMngr playingGame, Collection assets, string toLevel, string code, Vector2 pos)
            : base(pos, Vector2.Zero, assets.Tex("door"))
        {
            this.playingGame = playingGame;
            this.toLevel = toLevel;
        }

        public override bool Update(UpdateData update)
        {
            // The message is posted on every frame the player stays in range, not just once.
            if (IsCloseTo(playingGame.Player, this, 32.0f))
            {
                playingGame.AddMessage("change_level", toLevel);
            }
            return base.Update(update);
        }
    }
}
