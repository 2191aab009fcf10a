/*
 * Reads extra level XML once, in the constructor, and maps each level's id attribute to its
 * XmlNode; GetLevelData is a single lookup that throws KeyNotFoundException for an unknown id.
 */
using System.Collections.Generic;
using Dortatra.Engine;
using System.Xml;
using Microsoft.Xna.Framework.Storage;

namespace Dortatra.Data
{
	public class ExtraLevelData
	{
		public System.Xml.XmlNode GetLevelData(string levelId)
		{
			return levelData[levelId];
		}

		Dictionary<string, XmlNode> levelData = new Dictionary<string, XmlNode>();

		public ExtraLevelData()
		{
			string filePathName = StorageContainer.TitleLocation + "/content/xmldata/extra_level_data.xml";

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(filePathName);

			XmlNodeList levelNodes = doc.SelectNodes("extra_level_data/levels/level");
			foreach (XmlNode levelNode in levelNodes)
			{
				// A repeated level id makes Add throw and stops the load.
				levelData.Add(levelNode.Attributes["id"].Value, levelNode);
			}
		}
	}
}
