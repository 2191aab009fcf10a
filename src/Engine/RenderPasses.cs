/*
 * Three render passes in order, and Count, placed last, equals their number.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dortatra.Engine
{
    #region Enums

    public enum RenderPasses
    {
        Early,
        Normal,
        Late,

        Count
    }

    #endregion
}
