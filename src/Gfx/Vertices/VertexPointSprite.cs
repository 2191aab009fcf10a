/*
 * Holds one point-sprite vertex of position, point size and colour, with a VertexElement table
 * whose byte offsets follow that field order.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Dortatra.Gfx.Vertices
{
    public struct VertexPointSprite
    {
        Vector3 position;
        float pointSize;
        Color color;

        public VertexPointSprite(Vector3 position,
            float pointSize, Color color)
        {
            this.position = position;
            this.pointSize = pointSize;
            this.color = color;
        }

        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),

            new VertexElement(12, VertexElementFormat.Single, VertexElementUsage.PointSize, 0),

            new VertexElement(16, VertexElementFormat.Color, VertexElementUsage.Color, 0),
        };

        /// <summary>
        /// 20 bytes per vertex: 12 for the Vector3, 4 for the float size and 4 for the packed
        /// Color, equal to the last element's offset of 16 plus 4.
        /// </summary>
        public static int SizeInBytes = (3 * 4) + 4 + 4;

    }
}
