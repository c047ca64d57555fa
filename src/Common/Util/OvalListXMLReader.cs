using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Util
{
    public class OvalListXMLReader
    {
        private XmlDocument doc;

        public OvalListXMLReader(StringBuilder response)
        {
            this.doc = new XmlDocument();
            this.doc.LoadXml(response.ToString());
        }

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
                XmlNode products = parentList.Item(counter1);
                // Returns an empty list when no parentTag element exists.
                if (products.NodeType == XmlNodeType.Element)
                {
                    XmlNodeList vendors = ((XmlElement)products).GetElementsByTagName("Vendor");
                    for (int counter2 = 0; counter2 < vendors.Count; counter2++)
                    {
                        products = vendors.Item(counter2);
                        if (products.NodeType == XmlNodeType.Element)
                        {
                            XmlNodeList productList = ((XmlElement)products).GetElementsByTagName("Product");
                            for (int counter3 = 0; counter3 < productList.Count; counter3++)
                            {
                                products = productList.Item(counter3);
                                if (products.NodeType == XmlNodeType.Element)
                                {
                                    XmlNodeList ovalListList = ((XmlElement)products).GetElementsByTagName("OvalList");

                                    for (int counter4 = 0; counter4 < ovalListList.Count; counter4++)
                                    {
                                        products = ovalListList.Item(counter4);
                                        if (products.NodeType == XmlNodeType.Element)
                                        {
                                            XmlNodeList ovalListItemList = ((XmlElement)products).GetElementsByTagName("OvalListItem");

                                            for (int counter5 = 0; counter5 < ovalListItemList.Count; counter5++)
                                            {
                                                products = ovalListItemList.Item(counter5);
                                                if (products.NodeType == XmlNodeType.Element)
                                                {
                                                    string oid = ((XmlElement)products).GetAttribute("oid");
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
            return ovalID;
        }
    }
}
