/*
 * Reads extra entity XML once, in the constructor, from the content folder under the title
 * location, and indexes it by level id and then entity id to each entity's XmlNode, so GetEntData
 * is two dictionary lookups.
 */
using System.Collections.Generic;
using Dortatra.Engine;
using System.Xml;
using Microsoft.Xna.Framework.Storage;

namespace Dortatra.Data
{
    public class ExtraEntityData
    {
        /// <summary>
        /// Throws KeyNotFoundException if either id is absent.
        /// </summary>
        public System.Xml.XmlNode GetEntData(string levelId, string entId)
        {
            return entData[levelId][entId];
        }

        Dictionary<string, Dictionary<string, XmlNode>> entData = new Dictionary<string, Dictionary<string, XmlNode>>();

        public ExtraEntityData()
        {
            string filePathName = StorageContainer.TitleLocation + "/content/xmldata/extra_entity_data.xml";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePathName);

            XmlNodeList levelNodes = doc.SelectNodes("extra_entity_data/levels/level");
            foreach (XmlNode levelNode in levelNodes)
            {
                Dictionary<string, XmlNode> levelEnts = new Dictionary<string, XmlNode>();
                // Add throws on a repeated level id, and on a repeated entity id within one level,
                // which stops the load.
                this.entData.Add(levelNode.Attributes["id"].Value, levelEnts);

                XmlNodeList entsNodes = levelNode.SelectNodes("entity");
                foreach (XmlNode entNode in entsNodes)
                {
                    levelEnts.Add(entNode.Attributes["id"].Value, entNode);
                }
            }
        }

    }
}
