/*
 * Parses an XML response once, at construction, into a DOM. It then collects the oid attributes of
 * OvalListItem elements reached by descending through parentTag, Vendor, Product and OvalList in
 * turn. The constructor throws on text that is not well-formed XML, so a reader only exists for a
 * parsed document. Each call to GetOvalID builds a new list, so the same reader can be queried
 * with different parent tags.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Util
{
    public class OvalListXMLReader
    {
        /// <summary>
        /// Set by the constructor and only read afterwards.
        /// </summary>
        private XmlDocument doc;

        public OvalListXMLReader(StringBuilder response)
        {
            this.doc = new XmlDocument();
            // LoadXml throws XmlException on malformed text, and nothing here catches it, so the
            // caller receives it.
            this.doc.LoadXml(response.ToString());
        }

        /// <summary>
        /// Returns the oid values in the order the nested loops reach them.
        /// </summary>
        public List<string> GetOvalID(string parentTag)
        {
            List<string> ovalID = new List<string>();

            // Only OvalListItem elements nested under parentTag/Vendor/Product/OvalList are
            // collected. GetElementsByTagName searches all descendants, so an item under nested
            // matching tags can be counted more than once. A missing oid attribute adds an empty
            // string.
            XmlNodeList parentList = doc.GetElementsByTagName(parentTag);

            for (int counter1 = 0; counter1 < parentList.Count; counter1++)
            {
                // node is reused at every level; each level's child list is built before node is
                // reassigned, so the outer value is no longer needed.
                XmlNode node = parentList.Item(counter1);
                // Returns an empty list when no parentTag element exists.
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlNodeList vendors = ((XmlElement)node).GetElementsByTagName("Vendor");
                    for (int counter2 = 0; counter2 < vendors.Count; counter2++)
                    {
                        node = vendors.Item(counter2);
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            XmlNodeList productList = ((XmlElement)node).GetElementsByTagName("Product");
                            for (int counter3 = 0; counter3 < productList.Count; counter3++)
                            {
                                node = productList.Item(counter3);
                                if (node.NodeType == XmlNodeType.Element)
                                {
                                    XmlNodeList ovalListList = ((XmlElement)node).GetElementsByTagName("OvalList");

                                    for (int counter4 = 0; counter4 < ovalListList.Count; counter4++)
                                    {
                                        node = ovalListList.Item(counter4);
                                        if (node.NodeType == XmlNodeType.Element)
                                        {
                                            XmlNodeList ovalListItemList = ((XmlElement)node).GetElementsByTagName("OvalListItem");

                                            for (int counter5 = 0; counter5 < ovalListItemList.Count; counter5++)
                                            {
                                                node = ovalListItemList.Item(counter5);
                                                if (node.NodeType == XmlNodeType.Element)
                                                {
                                                    string oid = ((XmlElement)node).GetAttribute("oid");
                                                    // Duplicates are kept as they are, so the same oid
                                                    // can appear several times.
                                                    ovalID.Add(oid);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // An empty list, not null, is returned when nothing matches.
            return ovalID;
        }
    }
}
