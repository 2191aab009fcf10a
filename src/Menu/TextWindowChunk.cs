/*
 * One piece of text window content, which can be a line break, a string, an icon or a colour
 * change, with its source indices, text, bounds, texture and colour.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Assets;
using Dortatra.Engine;


namespace Dortatra.Menu
{
	public struct TextWindowChunk
	{
		public enum Types { None, NewLine, String, Icon, Colour }
		
		public Types Type;
		public int StartIdx;
		public int EndIdx;
		public string Text;
		public Rectangle Bounds;
		public Texture2D Tex;
		public Color Color;
		
		
		
		public void Reset() {
			Type = Types.None;
			StartIdx = -1;
			EndIdx = -1;
			Text = string.Empty;
			
			Tex = null;
			Bounds = new Rectangle();
			
			Color = Color.Magenta;
		}
		
		
		public void CalcText(string text) {
			// EndIdx is exclusive: indices 2 and 5 in "abcdefg" give "cde", and the -1 values left
			// by Reset make Substring throw.
			Text = text.Substring(StartIdx, EndIdx-StartIdx);
		}
		
		
		public void SetColour() {
			System.Diagnostics.Debug.Assert(Type==Types.Colour);
			// Maps three-letter codes to colours; an unknown code asserts in debug builds and
			// becomes Transparent.
			switch(Text) {
			case "ori": Color = Color.Transparent; break;
			case "red": Color = Color.Red; break;
			case "gre": Color = Color.DarkGreen; break;
			case "yel": Color = new Color(128, 128, 0); break;
			default: System.Diagnostics.Debug.Assert(false); Color = Color.Transparent; break;
			}
		}
		
	}
}
