/*
 * Draws a caller-supplied, vertex-coloured indexed triangle list through a BasicEffect built once
 * in the constructor with a fixed camera and a 45-degree perspective. SetVertices and SetIndices
 * must both be called before Render, which applies each effect pass and draws with culling off.
 * The matrix fields are copied into the effect only at construction, so changing them later does
 * not move the camera.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;

namespace Dortatra.Gfx.Meshes
{
	public class IndexedPositionColour
	{
		private GraphicsDevice dev;

		VertexPositionColor[] debug_vertices;

		public Matrix WorldMatrix;
		public Matrix ViewMatrix;
		public Matrix ProjectionMatrix;
		public BasicEffect debug_effect;
		public VertexDeclaration debug_vertexDeclaration;
		public VertexBuffer debug_vertexBuffer;
		public short[] debug_indices;
		public IndexedPositionColour(GfxData gfx)
		{
			dev = gfx.Dev;
			Debug_InitWrapper(dev);
		}

		public void Render(GfxData gfx)
		{
			// VERTEX SHADER BEGIN
			foreach (EffectPass pass in debug_effect.CurrentTechnique.Passes)
			{
				// PIXEL SHADER
				pass.Apply();
				// shader calcs
				gfx.Dev.RasterizerState = RasterizerState.CullNone;
				Debug_DrawTriangleList(gfx);
				// PIXEL SHADER END
			}

			// VERTEX SHADER END
		}

		void Debug_DrawTriangleList(GfxData gfx)
		{
			// Triangle count is the index count divided by 3, so 36 indices draw 12 triangles.
			gfx.Dev.DrawUserIndexedPrimitives(
					PrimitiveType.TriangleList,
					debug_vertices, 0, debug_vertices.Length,
					debug_indices, 0, debug_indices.Length / 3);
		}

		void Debug_InitWrapper(GraphicsDevice dev)
		{
			debug_vertexDeclaration = VertexPositionColor.VertexDeclaration;
			WorldMatrix = Matrix.CreateTranslation(0, 0, 0);
			ViewMatrix = Matrix.CreateLookAt(new Vector3(0, 10, -10), new Vector3(0, 0, 10), Vector3.Up);
			// The aspect ratio is taken from the viewport at construction, so 1280 by 720 gives
			// about 1.78, and later viewport changes are not picked up.
			ProjectionMatrix =
				Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), (float)dev.Viewport.Width / (float)dev.Viewport.Height, 0.1f, 100.0f);

			debug_effect = new BasicEffect(dev)
							   {
								   VertexColorEnabled = true, World = WorldMatrix, View = ViewMatrix, Projection = ProjectionMatrix
							   };
		}

		public void SetVertices(VertexPositionColor[] vertices)
		{
			debug_vertices = vertices;
			// A new buffer is allocated on every call, replacing the last one, but drawing uses
			// the array, not this buffer.
			if (debug_vertexBuffer != null) debug_vertexBuffer.Dispose();
			debug_vertexBuffer = new VertexBuffer(dev, typeof(VertexPositionColor), vertices.Length, BufferUsage.None);
			debug_vertexBuffer.SetData(vertices);
		}

		public void SetIndices(short[] indices)
		{
			debug_indices = indices;
		}
	}
}
