/*
 * Holds the game's loaded fonts and textures in two tables keyed by string id, plus the settings
 * XML that the constructor reads once. Loaders store an asset under an id, and Tex and Font fetch
 * it back by that id, so an id must be loaded before it is looked up.
 */
using System.Diagnostics;
using System.Collections;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;


namespace Dortatra.Assets
{
	public class Collection
	{
		GfxData gfx;
		ContentManager content;
		
		Hashtable fonts = new Hashtable();
		Hashtable textures = new Hashtable();
		XmlDocument settingsXml;


		
		
		public ContentManager Content { get {return content;} }
		/// <summary>
		/// In release builds a missing id returns null, because the Hashtable indexer gives null
		/// for an absent key; the assert fires only in debug builds.
		/// </summary>
		public Texture2D Tex(string id) {
			System.Diagnostics.Debug.Assert(textures[id]!=null);
			return (Texture2D)textures[id];
		}
		public SpriteFont Font(string id) {
			System.Diagnostics.Debug.Assert(fonts[id]!=null);
			return (SpriteFont)fonts[id];
		}
	
	
		public Collection (GfxData gfx, ContentManager content) {
			this.gfx = gfx;
			this.content = content;
			
			var fn = StorageContainer.TitleLocation + "/content/xmldata/game_settings.xml";
			settingsXml = new XmlDocument();
			settingsXml.Load(fn);
		}
		
		
		public void LoadFont(string id, string path) {
			fonts[id] = content.Load<SpriteFont>(path);
		}
		
		public Texture2D LoadTexture(string id, string path) { // Default, loads from content folder using content pipeline
			// Loading an id again overwrites the earlier texture.
			textures[id] = content.Load<Texture2D>(path);
			return Tex(id);
		}
		public Texture2D LoadTextureFromFile(string id, string path) { // Bypasses content pipeline, loads the image file directly from the content folder
			var fileName = StorageContainer.TitleLocation + "/content/" + path;
			textures[id] = Texture2D.FromFile(gfx.Dev, fileName);
			return Tex(id);
		}
		
		
		
		
		public XmlDocument SettingsXml { get {return settingsXml;} }
		
		
	}
}
